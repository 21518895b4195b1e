/*
 * Hash algorithms available for checks; None is zero and Max is 3.
 */
namespace DraroVia.ELBEVELUtilities
{
    public enum ETESCryptographyType
    {
        None = 0,

        MD5,
        SHA256,

        Max
    }
}
