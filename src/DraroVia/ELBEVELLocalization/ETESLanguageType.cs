/*
 * Supported interface languages; None is zero and Max (4) sits past Japanese.
 */
namespace DraroVia.ELBEVELLocalization
{
    public enum ETESLanguageType
    {
        None = 0,

        Korean,
        English,
        Japanese,

        Max
    }
}
