namespace CalveFen.Agrimap.API.Controllers
{
    public partial class SatelliteController
    {
        /// <summary>
        /// The folder of the output JSON, where the script also leaves its ndvi_*.png images.
        /// </summary>
        private string _outputPath => Path.GetDirectoryName(_outputJsonPath);

        /// <summary>
        /// Written by the script beside the JSON once its outputs are complete.
        /// </summary>
        private string _readyFile => Path.Combine(_outputPath, "Ndvi.ready");
    }
}
