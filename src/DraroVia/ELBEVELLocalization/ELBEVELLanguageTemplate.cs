/*
 * Maps one JSON localization row, keyed by a numeric Id, to its Korean, English and Japanese
 * strings.
 */
using Newtonsoft.Json;

namespace DraroVia.ELBEVELLocalization;

public class ELBEVELLanguageTemplate
{
    [JsonProperty("Id")]
    public int _id { get; set; }

    [JsonProperty("Korean")]
    public string _korean { get; set; }

    [JsonProperty("English")]
    public string _english { get; set; }

    [JsonProperty("Japanese")]
    public string _japanese { get; set; }
}
