#!/usr/bin/env python3
"""Stand-in for Sentinel Hub, the remote imagery service that SentinelHubController calls.

    python3 stubs/sentinelhub_stub.py [PORT [TOKEN]]

listens on 127.0.0.1:PORT (default 5112; 0 picks a free port) and prints "listening on URL" first.
Every call wants "Authorization: Bearer <token>" (the controller passes the caller's X-Auth-Token
on), and that token when TOKEN is given; otherwise it answers 401, as Sentinel Hub does.

The imagery is a synthetic field: NDVI(lon, lat, day) = 0.45 + 0.3 sin(40 lon) cos(40 lat)
+ 0.2 sin(2 pi (day of year - 80) / 365), clipped to -1..1. From the request it computes:
  POST /api/v1/catalog/1.0.0/search  Sentinel-2 L2A acquisitions over "bbox" within "datetime"
      ("from/to"), one every 5 days from 2015-07-04, each with a cloud cover drawn from its date
      and bbox; "filter": "eo:cloud_cover < N" (or <=) keeps the clearer ones; "limit" and "next"
      page them.
  POST /api/v1/process               a PNG of output.width x output.height pixels (default 64) of
      the NDVI over input.bounds.bbox at the end of input.data[0].dataFilter.timeRange.
  POST /api/v1/statistics            for each aggregation interval ("P<n>D") of
      aggregation.timeRange, min, max, mean, stDev and sampleCount of the NDVI over
      input.bounds.bbox on an aggregation.width x aggregation.height grid (default 16).
"""
import datetime
import hashlib
import json
import math
import re
import struct
import sys
import zlib
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer

FIRST_ACQUISITION = datetime.date(2015, 7, 4)
REVISIT_DAYS = 5


class BadRequest(Exception):
    pass


def ndvi(lon, lat, day):
    season = 0.2 * math.sin(2 * math.pi * (day.timetuple().tm_yday - 80) / 365)
    return max(-1.0, min(1.0, 0.45 + 0.3 * math.sin(40 * lon) * math.cos(40 * lat) + season))


def parse_time(text):
    try:
        return datetime.datetime.fromisoformat(text.replace("Z", "+00:00"))
    except (AttributeError, ValueError):
        raise BadRequest("invalid time: %r" % (text,))


def bbox_of(value):
    if not isinstance(value, list) or len(value) != 4 or value[0] >= value[2] or value[1] >= value[3]:
        raise BadRequest("bbox must be [minX, minY, maxX, maxY]")
    return [float(v) for v in value]


def grid(bbox, width, height, day):
    """NDVI at the centre of each of width x height cells over bbox, row by row from the north."""
    minx, miny, maxx, maxy = bbox
    return [[ndvi(minx + (x + 0.5) * (maxx - minx) / width, maxy - (y + 0.5) * (maxy - miny) / height, day)
             for x in range(width)] for y in range(height)]


def catalog(body):
    bbox = bbox_of(body.get("bbox"))
    text = str(body.get("datetime", ""))
    if "/" not in text:
        raise BadRequest("datetime must be \"from/to\"")
    start, end = (parse_time(t) for t in text.split("/", 1))
    limit = int(body.get("limit", 10))
    offset = int(body.get("next", 0))
    match = re.fullmatch(r"\s*eo:cloud_cover\s*(<=?)\s*([\d.]+)\s*", body.get("filter") or "eo:cloud_cover <= 100")
    if not match:
        raise BadRequest("only filters of the form \"eo:cloud_cover < N\" are understood")
    op, bound = match.group(1), float(match.group(2))

    features = []
    day = FIRST_ACQUISITION + datetime.timedelta(
        days=max(0, -(-(start.date() - FIRST_ACQUISITION).days // REVISIT_DAYS)) * REVISIT_DAYS)
    while day <= end.date():
        seed = hashlib.sha256(("%s %s" % (day, bbox)).encode()).digest()
        cloud = round(seed[0] * 100 / 255, 2)
        if cloud < bound or (op == "<=" and cloud == bound):
            when = datetime.datetime.combine(day, datetime.time(10, 30), datetime.timezone.utc)
            features.append({
                "type": "Feature", "stac_version": "1.0.0", "collection": "sentinel-2-l2a",
                "id": "S2%s_MSIL2A_%s" % ("AB"[seed[1] % 2], when.strftime("%Y%m%dT%H%M%S")),
                "bbox": bbox,
                "geometry": {"type": "Polygon", "coordinates": [[[bbox[0], bbox[1]], [bbox[2], bbox[1]],
                                                                 [bbox[2], bbox[3]], [bbox[0], bbox[3]],
                                                                 [bbox[0], bbox[1]]]]},
                "properties": {"datetime": when.strftime("%Y-%m-%dT%H:%M:%SZ"), "eo:cloud_cover": cloud},
            })
        day += datetime.timedelta(days=REVISIT_DAYS)
    page = features[offset:offset + limit]
    context = {"limit": limit, "returned": len(page)}
    if offset + limit < len(features):
        context["next"] = offset + limit
    return {"type": "FeatureCollection", "features": page, "links": [], "context": context}


def png(rows):
    def colour(v):
        t = (v + 1) / 2
        return bytes((int(255 * (1 - t)), int(255 * t), 0))

    raw = b"".join(b"\x00" + b"".join(colour(v) for v in row) for row in rows)

    def chunk(kind, data):
        return struct.pack(">I", len(data)) + kind + data + struct.pack(">I", zlib.crc32(kind + data))

    header = struct.pack(">IIBBBBB", len(rows[0]), len(rows), 8, 2, 0, 0, 0)
    return b"\x89PNG\r\n\x1a\n" + chunk(b"IHDR", header) + chunk(b"IDAT", zlib.compress(raw)) + chunk(b"IEND", b"")


def render(body):
    source = body.get("input") or {}
    bbox = bbox_of((source.get("bounds") or {}).get("bbox"))
    time_range = (((source.get("data") or [{}])[0]).get("dataFilter") or {}).get("timeRange") or {}
    day = parse_time(time_range["to"]).date() if "to" in time_range else datetime.date.today()
    output = body.get("output") or {}
    width, height = int(output.get("width", 64)), int(output.get("height", 64))
    if not (0 < width <= 2500 and 0 < height <= 2500):
        raise BadRequest("output width and height must be within 1..2500")
    return png(grid(bbox, width, height, day))


def statistics(body):
    bbox = bbox_of(((body.get("input") or {}).get("bounds") or {}).get("bbox"))
    aggregation = body.get("aggregation") or {}
    time_range = aggregation.get("timeRange") or {}
    start, end = parse_time(time_range.get("from")), parse_time(time_range.get("to"))
    match = re.fullmatch(r"P(\d+)D", (aggregation.get("aggregationInterval") or {}).get("of", ""))
    if not match or int(match.group(1)) < 1:
        raise BadRequest("aggregationInterval.of must be P<n>D")
    step = datetime.timedelta(days=int(match.group(1)))
    width, height = int(aggregation.get("width", 16)), int(aggregation.get("height", 16))

    data = []
    while start < end:
        stop = min(start + step, end)
        values = [v for row in grid(bbox, width, height, start.date()) for v in row]
        mean = sum(values) / len(values)
        stats = {"min": min(values), "max": max(values), "mean": mean,
                 "stDev": math.sqrt(sum((v - mean) ** 2 for v in values) / len(values)),
                 "sampleCount": len(values), "noDataCount": 0}
        data.append({"interval": {"from": start.strftime("%Y-%m-%dT%H:%M:%SZ"), "to": stop.strftime("%Y-%m-%dT%H:%M:%SZ")},
                     "outputs": {"default": {"bands": {"B0": {"stats": stats}}}}})
        start = stop
    return {"data": data, "status": "OK"}


ROUTES = {"/api/v1/catalog/1.0.0/search": catalog, "/api/v1/process": render, "/api/v1/statistics": statistics}


class Handler(BaseHTTPRequestHandler):
    token = None

    def answer(self, status, payload, content_type="application/json"):
        data = payload if isinstance(payload, bytes) else json.dumps(payload).encode()
        self.send_response(status)
        self.send_header("Content-Type", content_type)
        self.send_header("Content-Length", str(len(data)))
        self.end_headers()
        self.wfile.write(data)

    def do_POST(self):
        route = ROUTES.get(self.path.split("?")[0])
        body = self.rfile.read(int(self.headers.get("Content-Length") or 0))
        if route is None:
            return self.answer(404, {"error": {"status": 404, "reason": "Not Found", "message": self.path}})
        auth = self.headers.get("Authorization", "")
        given = auth[len("Bearer "):].strip() if auth.startswith("Bearer ") else ""
        if not given or (self.token and given != self.token):
            return self.answer(401, {"error": {"status": 401, "reason": "Unauthorized",
                                               "message": "You are not authorized! Please provide a valid access token."}})
        try:
            result = route(json.loads(body or b"{}"))
        except (BadRequest, ValueError, TypeError, KeyError) as e:
            return self.answer(400, {"error": {"status": 400, "reason": "Bad Request", "message": str(e)}})
        if isinstance(result, bytes):
            return self.answer(200, result, "image/png")
        self.answer(200, result)

    def log_message(self, *args):
        pass


def main():
    port = int(sys.argv[1]) if len(sys.argv) > 1 else 5112
    Handler.token = sys.argv[2] if len(sys.argv) > 2 else None
    server = ThreadingHTTPServer(("127.0.0.1", port), Handler)
    print("listening on http://127.0.0.1:%d" % server.server_address[1], flush=True)
    server.serve_forever()


if __name__ == "__main__":
    main()
