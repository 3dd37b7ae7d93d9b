/*
 * Runs the NDVI Python script from an NDVI folder under the current directory and returns the JSON
 * it leaves behind. Start launches python through the system path, collects both output streams
 * and fails with 500 on a non-zero exit. It then polls for Ndvi.json for about 90 seconds. Health
 * waits for the ready file and the JSON to exist, then answers 200 or 503 with the same status
 * fields and a listing of ndvi_*.png files.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Diagnostics;
using System.IO;
using System.Text.Json;
using System.Threading.Tasks;

namespace CalveFen.Agrimap.API.Controllers
{
    [ApiController]
    [Route("api/[controller]")]
    [Authorize]
    public partial class SatelliteController : ControllerBase
    {
        /// <summary>
        /// Both paths are fixed when each controller instance is created, using the current
        /// directory at that moment rather than configuration.
        /// </summary>
        private readonly string _scriptPath = Path.Combine(Directory.GetCurrentDirectory(), "NDVI", "ndvi_free.py");
        private readonly string _outputJsonPath = Path.Combine(Directory.GetCurrentDirectory(), "NDVI", "Ndvi.json");

        // POST /api/Satellite/start
        [HttpPost("start")]
        public async Task<IActionResult> Start()
        {
            var psi = new ProcessStartInfo
            {
                FileName = "python",
                Arguments = $"\"{_scriptPath}\"",
                WorkingDirectory = Path.GetDirectoryName(_scriptPath)!,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                UseShellExecute = false,
                CreateNoWindow = true
            };

            try
            {
                // A failed start, such as python not being found, throws, and the catch below
                // reports it as a 500 carrying the exception message.
                using var p = Process.Start(psi)!;
                // Both pipes are read at once, so a script that fills one cannot block on it.
                var stderrRead = p.StandardError.ReadToEndAsync();
                var stdout = await p.StandardOutput.ReadToEndAsync();
                var stderr = await stderrRead;
                await p.WaitForExitAsync();

                if (p.ExitCode != 0)
                    return StatusCode(500, new { message = "Script error", stderr });

                // Poll jusqu’à 90s pour attendre le JSON
                for (int i = 0; i < 45; i++)
                {
                    // Only the JSON file's existence is checked here. If its text is not valid
                    // JSON, Parse throws and the catch answers 500.
                    if (System.IO.File.Exists(_outputJsonPath))
                    {
                        var json = await System.IO.File.ReadAllTextAsync(_outputJsonPath);
                        var obj = Newtonsoft.Json.Linq.JToken.Parse(json);
                        return Ok(obj);
                    }
                    await Task.Delay(2000);
                }

                return StatusCode(504, "Timeout: JSON not produced");
            }
            catch (Exception ex)
            {
                return StatusCode(500, new { message = ex.Message });
            }
        }

        private async Task<bool> WaitForFilesAsync(int waitSeconds = 90)
        {
            for (int i = 0; i < waitSeconds / 2; i++)
            {
                // Existence alone counts here, so an empty ready file or an empty JSON file still
                // passes.
                if (System.IO.File.Exists(_readyFile) && System.IO.File.Exists(_outputJsonPath))
                    return true;

                await Task.Delay(2000);
            }
            return false;
        }

        [HttpGet("health")]
        public async Task<IActionResult> Health()
        {
            // optionnel : attendre un peu que les fichiers existent
            bool ok = await WaitForFilesAsync();

            // The files are listed after the wait, whatever its outcome, and sorted by name in
            // descending order.
            var ndviFiles = Directory.GetFiles(_outputPath, "ndvi_*.png")
                                     .Select(f => new { name = Path.GetFileName(f), size = new FileInfo(f).Length })
                                     .OrderByDescending(f => f.name)
                                     .ToList();

            // Both branches send the same fields, so clients can read either one the same way;
            // only ready and the status code (200 or 503) differ.
            return ok
                ? Ok(new
                {
                    ready = true,
                    jsonExists = System.IO.File.Exists(_outputJsonPath),
                    readyExists = System.IO.File.Exists(_readyFile),
                    outputPath = _outputPath,
                    ndviFiles
                })
                : StatusCode(StatusCodes.Status503ServiceUnavailable, new
                {
                    ready = false,
                    jsonExists = System.IO.File.Exists(_outputJsonPath),
                    readyExists = System.IO.File.Exists(_readyFile),
                    outputPath = _outputPath,
                    ndviFiles
                });
        }
    }
}
