namespace LandaTia.ViewModel.Api
{
    /// <summary>
    /// Parameters of the DMS account filled in the UserAccountUserControl
    /// </summary>
    public class DmsParameters
    {
        public string Url { get; set; }

        /// <summary>
        /// "True" or "False"
        /// </summary>
        public string Secured { get; set; }

        public string PortHttp { get; set; }

        public string PortHttps { get; set; }

        public string Username { get; set; }
    }
}
