namespace LandaTia.Utility.MvvmMessenging
{
    /// <summary>
    /// Message carrying the searched text to the search result
    /// </summary>
    public class SendSearchedText
    {
        public string SendSearchText { get; set; }
    }
}
