namespace DraroVia.ELBEVELComponents.ELBEVELDownloadModes
{
    public enum ETESDownloadMode
    {
        None,
        WebClient,
        Max
    }
}
