/*
 * Runs an NDVI Python script on request and reports on the files it writes. Start takes the
 * interpreter from configuration, then the NDVI_PYTHON environment variable, then a fallback path.
 * It runs the script from the script's own folder and waits for it to exit. It then polls for the
 * JSON result together with a ready marker and returns the parsed JSON. Health waits for a
 * non-empty ready file and at least one non-empty ndvi_*.png in the output folder, then lists what
 * it found.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Configuration;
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
    public partial class NdviController : ControllerBase
    {
        private readonly string _scriptPath;
        private readonly string _outputJsonPath;
        private readonly IConfiguration _cfg;

        public NdviController(IConfiguration cfg)
        {
            _cfg = cfg;
            // GetFullPath resolves a relative configured script path against the current
            // directory, so GetDirectoryName in Start yields a real folder to use as the working
            // directory.
            _scriptPath = Path.GetFullPath(cfg["Ndvi:Script"] ?? @"G:\SICAMPROD\agrimap-demo\NDVI\ndvi_free.py");
            _outputJsonPath = cfg["Ndvi:OutputJson"] ?? @"G:\SICAMPROD\agrimap-demo\NDVI\Ndvi.json";
        }

        // POST /api/Ndvi/start
        [HttpPost("start")]
        public async Task<IActionResult> Start()
        {
            // Lance le script avec le python du .venv
           

            string pythonExe =
            _cfg["Ndvi:PythonPath"] ??
            Environment.GetEnvironmentVariable("NDVI_PYTHON") ??
            @"G:\SICAMPROD\.venv\Scripts\python.exe"; // fallback


            // Checking existence first turns a wrong interpreter path into a readable 500 that
            // names the path, rather than an exception from Process.Start.
            if (!System.IO.File.Exists(pythonExe))
            {
                
                    return StatusCode(StatusCodes.Status500InternalServerError,
                     $"Python introuvable pour NDVI: {pythonExe}. " +
                     $"Vérifie le chemin ou définit Ndvi:PythonPath / NDVI_PYTHON.");
            }


            var psi = new ProcessStartInfo
            {
                FileName = pythonExe,
                Arguments = "\"" + _scriptPath + "\"",
                WorkingDirectory = Path.GetDirectoryName(_scriptPath),
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true
            };

            using var p = Process.Start(psi);
            if (p == null)
                return StatusCode(500, "Impossible de démarrer le script");

            // Both pipes are read at once, so a script that fills one cannot block on it.
            var stderrRead = p.StandardError.ReadToEndAsync();
            var stdout = await p.StandardOutput.ReadToEndAsync();
            var stderr = await stderrRead;
            p.WaitForExit();

            // A non-zero exit code returns 500 with the captured stderr, so the caller sees the
            // script's own error text.
            if (p.ExitCode != 0)
                return StatusCode(500, new { message = "Script error", stderr });

            // Poll jusqu’à 90s pour attendre le JSON
            var readyPath = Path.Combine(Path.GetDirectoryName(_outputJsonPath), "Ndvi.ready");

            // Forty-five checks with a 2-second delay after each miss give about 90 seconds. Both
            // the JSON file and Ndvi.ready, which is looked for in the JSON's folder, must exist
            // before the JSON is read.
            for (int i = 0; i < 45; i++)
            {
                if (System.IO.File.Exists(_outputJsonPath) && System.IO.File.Exists(readyPath))
                {
                    var json = await System.IO.File.ReadAllTextAsync(_outputJsonPath);
                    var obj = Newtonsoft.Json.Linq.JToken.Parse(json);
                    return Ok(obj);
                }
                await Task.Delay(2000);
            }

            return StatusCode(504, "Timeout: JSON not produced");
        }

        // vrai seulement si les fichiers existent ET non vides
        private async Task<bool> WaitForFilesAsync(int waitSeconds = 90)
        {
            // waitSeconds / 2 uses integer division: the default of 90 gives 45 rounds, while 5
            // gives only 2 rounds, about 4 seconds.
            for (int i = 0; i < waitSeconds / 2; i++)
            {
                var rdy = System.IO.File.Exists(_readyFile) && new FileInfo(_readyFile).Length > 0;
                var png = System.IO.Directory.EnumerateFiles(_outputPath, "ndvi_*.png")
                                        .Any(f => new FileInfo(f).Length > 0);

                if (rdy && png) return true;
                await Task.Delay(2000);
            }
            return false;
        }

        [HttpGet("health")]
        public async Task<IActionResult> Health()
        {
            // optionnel : attendre un peu que les fichiers existent
            var ok = await WaitForFilesAsync();

            // The response is a 200 even when ok is false. ready holds the ready file's length, or
            // null when the file is absent.
            return Ok(new
            {
                ok = ok,
                outputPath = _outputPath,
                ready = System.IO.File.Exists(_readyFile) ? (long?)new FileInfo(_readyFile).Length : null,
                files = Directory.GetFiles(_outputPath, "ndvi_*.png")
                                 .Select(f => new { name = Path.GetFileName(f), size = new FileInfo(f).Length })
            });
        }
    }
}
