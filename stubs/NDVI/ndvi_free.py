#!/usr/bin/env python3
"""Stand-in for ndvi_free.py, the NDVI script that NdviController and SatelliteController run
(the real one is not in the repository).

It reads the red and near-infrared bands of bands.json beside it (rows of reflectance counts),
computes NDVI = (NIR - Red) / (NIR + Red) for every pixel (null where NIR + Red is 0) and writes,
beside itself: ndvi_<UTC time>.png (the NDVI map, red for bare soil to green for dense
vegetation, older ndvi_*.png removed), Ndvi.json (the NDVI rows and their min, max and mean)
and, last, Ndvi.ready (the time), which tells the controllers that the outputs are complete.
"""
import datetime
import glob
import json
import os
import struct
import zlib

HERE = os.path.dirname(os.path.abspath(__file__))
SCALE = 8  # each pixel of the band file becomes SCALE x SCALE pixels of the PNG


def ndvi_rows(red, nir):
    rows = []
    for red_row, nir_row in zip(red, nir):
        rows.append([round((n - r) / (n + r), 4) if n + r else None for r, n in zip(red_row, nir_row)])
    return rows


def colour(value):
    if value is None:
        return (0, 0, 0)
    t = (max(-1.0, min(1.0, value)) + 1) / 2  # -1..1 -> 0..1
    return (int(255 * (1 - t)), int(255 * t), 0)


def png(rows):
    width, height = len(rows[0]) * SCALE, len(rows) * SCALE
    raw = b""
    for row in rows:
        line = b"\x00" + b"".join(bytes(colour(v)) * SCALE for v in row)
        raw += line * SCALE

    def chunk(kind, data):
        return struct.pack(">I", len(data)) + kind + data + struct.pack(">I", zlib.crc32(kind + data))

    return (b"\x89PNG\r\n\x1a\n" + chunk(b"IHDR", struct.pack(">IIBBBBB", width, height, 8, 2, 0, 0, 0))
            + chunk(b"IDAT", zlib.compress(raw)) + chunk(b"IEND", b""))


def main():
    with open(os.path.join(HERE, "bands.json")) as f:
        bands = json.load(f)
    rows = ndvi_rows(bands["red"], bands["nir"])
    values = [v for row in rows for v in row if v is not None]
    now = datetime.datetime.now(datetime.timezone.utc)

    ready = os.path.join(HERE, "Ndvi.ready")
    if os.path.exists(ready):
        os.remove(ready)
    for old in glob.glob(os.path.join(HERE, "ndvi_*.png")):
        os.remove(old)

    image = "ndvi_%s.png" % now.strftime("%Y%m%dT%H%M%S")
    with open(os.path.join(HERE, image), "wb") as f:
        f.write(png(rows))
    result = {
        "source": "bands.json",
        "width": len(rows[0]),
        "height": len(rows),
        "min": min(values),
        "max": max(values),
        "mean": round(sum(values) / len(values), 4),
        "ndvi": rows,
        "image": image,
        "computedAt": now.isoformat(),
    }
    with open(os.path.join(HERE, "Ndvi.json"), "w") as f:
        json.dump(result, f)
    with open(ready, "w") as f:
        f.write(now.isoformat())
    print("NDVI of %d pixels written to %s" % (len(values), image))


if __name__ == "__main__":
    main()
