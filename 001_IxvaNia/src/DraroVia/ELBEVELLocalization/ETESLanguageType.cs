namespace DraroVia.ELBEVELLocalization
{
    public enum ETESLanguageType
    {
        None,
        Korean,
        English,
        Japanese,
        Max
    }
}
