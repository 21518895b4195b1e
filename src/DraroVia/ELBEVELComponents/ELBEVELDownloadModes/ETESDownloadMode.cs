/*
 * Lists the download backends, with None as zero and Max one past WebClient (2).
 */
namespace DraroVia.ELBEVELComponents.ELBEVELDownloadModes
{
    public enum ETESDownloadMode
    {
        None = 0,
        WebClient,

        Max
    }
}
