#!/usr/bin/env python3
"""Stand-in for the devices DrariRix talks to, which can't be had here.

- The TaldaRix USB-Bluetooth adaptor (PNPDeviceID with VID_04D8&PID_00DF), playing its byte
  protocol as TaldaRix.cs writes and reads it (frames 0xAA, length high, length low, type...,
  checksum), with three sensor modules in range: DN-0142, DN-0157 (which gives its name only when
  asked) and HC-06 (no "DN" in its name). A connected module streams a measure every 10 ms.
- A board on a serial port of its own, for SerialDevice: a 25-character measure followed by three
  spaces every 11 ms.

A measure is 24 upper-case hex digits (gyro Z, X, Y then acc Z, X, Y, each low byte then high
byte), one range character (low 2 bits the gyro index, next 2 bits the acc index) and a space. Its
values follow a waveform of the time t since the link opened, encoded with the sensitivities of
Measure.cs for the current ranges:
    ax = sin(pi t), ay = 0.5 cos(pi t), az = 1 g; wx = 200 sin(pi t), wy = 200 cos(pi t), wz = 50 deg/s

Each device is served on a pseudo-terminal registered as a line "DeviceID<TAB>PNPDeviceID<TAB>Status"
in the file named by STUB_SERIAL_PORTS; its lines are removed on exit. What the devices are asked
is printed on standard output.

Usage: STUB_SERIAL_PORTS=<file> devices.py [--corrupt-at S] [--lose-link-at S] [--noise]
  --corrupt-at S     one hex character of the first measure sent S seconds after a link opens
                     is replaced by 'G' (once)
  --lose-link-at S   the connected module falls silent S seconds after its link opens
  --noise            three bytes that are not a frame come before each discovery answer
"""
import argparse
import math
import os
import select
import signal
import sys
import threading
import time
import tty

ACC_SCALES = [4.0, 8.0, 16.0, 32.0]
GYRO_SCALES = [500.0, 1000.0, 4000.0, 4000.0]


class Module:
    def __init__(self, name, address, announces_name):
        self.name = name
        self.address = bytes(address)
        self.announces_name = announces_name
        self.acc_range = 0
        self.gyro_range = 0


MODULES = [
    Module("DN-0142", [0x00, 0x1A, 0x7D, 0xDA, 0x71, 0x42], True),
    Module("DN-0157", [0x00, 0x1A, 0x7D, 0xDA, 0x71, 0x57], False),
    Module("HC-06", [0x98, 0xD3, 0x31, 0xF5, 0x2A, 0x11], True),
]


def frame(payload):
    """0xAA, length (high, low), payload, then 256 minus the sum of the bytes after 0xAA."""
    body = bytes([len(payload) >> 8, len(payload) & 0xFF]) + bytes(payload)
    return b"\xAA" + body + bytes([(256 - sum(body) % 256) & 0xFF])


def counts(value, scale):
    raw = max(-32768, min(32767, int(round(value * 65535.0 / scale))))
    raw &= 0xFFFF
    return "%02X%02X" % (raw & 0xFF, raw >> 8)


def measure(t, acc_range, gyro_range):
    w = math.pi * t
    gyro, acc = GYRO_SCALES[gyro_range], ACC_SCALES[acc_range]
    text = (counts(50.0, gyro) + counts(200.0 * math.sin(w), gyro) + counts(200.0 * math.cos(w), gyro)
            + counts(1.0, acc) + counts(math.sin(w), acc) + counts(0.5 * math.cos(w), acc))
    return text + chr(0x30 | (acc_range << 2) | gyro_range)


class Line:
    """One pseudo-terminal, in raw mode, whose other end the program opens."""

    def __init__(self):
        self.master, self.slave = os.openpty()
        tty.setraw(self.slave)
        os.set_blocking(self.master, False)
        self.path = os.ttyname(self.slave)

    def send(self, data):
        try:
            os.write(self.master, data)
        except BlockingIOError:
            pass  # nobody reads the line: the bytes are lost, as on a real one


class Adaptor:
    def __init__(self, line, corrupt_at, lose_link_at, noise):
        self.line = line
        self.noise = b"\x00\x13\x7F" if noise else b""
        self.corrupt_at = corrupt_at
        self.lose_link_at = lose_link_at
        self.lock = threading.Lock()
        self.link = None
        self.link_start = 0.0
        self.discovering = False
        self.sequence = 0

    def serve(self):
        pending = b""
        while True:
            select.select([self.line.master], [], [], 0.1)
            try:
                pending += os.read(self.line.master, 4096)
            except BlockingIOError:
                continue
            while True:
                start = pending.find(b"\xAA")
                if start < 0 or len(pending) < start + 3:
                    break
                size = pending[start + 1] * 256 + pending[start + 2] + 4
                if len(pending) < start + size:
                    break
                self.command(pending[start:start + size])
                pending = pending[start + size:]

    def command(self, raw):
        kind = raw[3]
        with self.lock:
            if kind == 0x21:
                say("discovery")
                self.discovering = True
                threading.Thread(target=self.discover, daemon=True).start()
            elif kind == 0x22:
                say("stop discovery")
                self.discovering = False
            elif kind == 0x20:
                module = next((m for m in MODULES if m.address == raw[4:10]), None)
                if module is not None:
                    say("connect " + module.name)
                    self.link, self.link_start = module, time.monotonic()
            elif kind == 0x1F and self.link is not None:
                say("name " + self.link.name)
                self.line.send(frame(b"\x80\x1F\x00" + self.link.name.encode()))
            elif kind == 0x3A and self.link is not None and raw[5] >= 240:
                self.link.acc_range, self.link.gyro_range = (raw[5] - 240) >> 2, (raw[5] - 240) & 3
                say("ranges %d %d" % (self.link.acc_range, self.link.gyro_range))
            elif kind == 0x1B and self.link is not None:
                say("disconnect " + self.link.name)
                self.link = None

    def discover(self):
        for module in MODULES:
            time.sleep(0.4)
            with self.lock:
                if not self.discovering:
                    return
                name = module.name.encode() if module.announces_name else b""
                # address, class of device (3 bytes), signal strength, then the name
                self.line.send(self.noise + frame(b"\x75" + module.address + b"\x1F\x05\x00\xC5" + name))
        with self.lock:
            self.discovering = False
            self.line.send(self.noise + frame(b"\x81\x09"))

    def stream(self):
        while True:
            time.sleep(0.01)
            with self.lock:
                if self.link is None:
                    continue
                t = time.monotonic() - self.link_start
                if self.lose_link_at is not None and t >= self.lose_link_at:
                    continue
                text = measure(t, self.link.acc_range, self.link.gyro_range)
                if self.corrupt_at is not None and t >= self.corrupt_at:
                    say("corrupted %s at 5" % text)
                    text = text[:5] + "G" + text[6:]
                    self.corrupt_at = None
                self.line.send(self.data_frame((text + " ").encode()))

    def data_frame(self, data):
        """A 0x9A frame; its sequence byte is chosen so that neither it nor the checksum reads as
        0xAA (a sync byte) or a space (the end of a measure)."""
        while True:
            self.sequence = (self.sequence + 1) % 256
            raw = frame(bytes([0x9A, self.sequence]) + data)
            if self.sequence != 0xAA and raw[-1] not in (0xAA, 0x20):
                return raw


def board(line):
    start = time.monotonic()
    while True:
        time.sleep(0.011)
        line.send((measure(time.monotonic() - start, 1, 2) + "   ").encode())


def say(text):
    print(text, flush=True)


def main():
    parser = argparse.ArgumentParser(description="Stand-in for the TaldaRix adaptor, its modules and the direct board.")
    parser.add_argument("--corrupt-at", type=float)
    parser.add_argument("--lose-link-at", type=float)
    parser.add_argument("--noise", action="store_true")
    args = parser.parse_args()
    registry = os.environ.get("STUB_SERIAL_PORTS")
    if not registry:
        sys.exit("STUB_SERIAL_PORTS must name the file of serial ports")

    adaptor_line, board_line = Line(), Line()
    lines = ["%s\tUSB\\VID_04D8&PID_00DF\\6&1A2B3C4D&0&1\tOK" % adaptor_line.path,
             "%s\tFTDIBUS\\VID_0403+PID_6001+A5XK3RJTA\\0000\tOK" % board_line.path]
    with open(registry, "a") as f:
        f.write("".join(l + "\n" for l in lines))

    def unregister(*_):
        with open(registry) as f:
            kept = [l for l in f.read().splitlines() if l not in lines]
        with open(registry, "w") as f:
            f.write("".join(l + "\n" for l in kept))
        sys.exit(0)

    signal.signal(signal.SIGTERM, unregister)
    signal.signal(signal.SIGINT, unregister)

    adaptor = Adaptor(adaptor_line, args.corrupt_at, args.lose_link_at, args.noise)
    threading.Thread(target=adaptor.serve, daemon=True).start()
    threading.Thread(target=adaptor.stream, daemon=True).start()
    threading.Thread(target=board, args=(board_line,), daemon=True).start()
    say("adaptor %s" % adaptor_line.path)
    say("board %s" % board_line.path)
    say("ready")
    signal.pause()


if __name__ == "__main__":
    main()
