/*
 * Loads fonts from file paths or byte arrays into PrivateFontCollection objects and appends every
 * family each one yields to one list, so a family's index is its position in load order.
 * GetFontFamily and the two GetFont overloads look families up by that index and return null for
 * any index outside the list. The class is a CTESGenericSingleton, so its callers share the same
 * list.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Text;
using System.Runtime.InteropServices;

namespace DraroVia.ELBEVELMisc;

internal class CTESFontManager : CTESGenericSingleton<CTESFontManager>
{
    /// <summary>
    /// Append-only: nothing removes families, so an index stays valid once assigned.
    /// </summary>
    private readonly List<FontFamily> _fontFamilies = new();

    public void AddFontFile(string fontPath)
    {
        var privateFonts = new PrivateFontCollection();
        privateFonts.AddFontFile(fontPath);

        var length = privateFonts.Families.Length;
        for (var index = 0; index < length; ++index)
        {
            var fontFamily = privateFonts.Families[index];
            _fontFamilies.Add(fontFamily);
        }
    }

    /// <summary>
    /// Any exception, including one from a null array or a rejected font, is caught and dropped; no
    /// family is added for that font, so each family loaded afterwards lands at a lower index than
    /// its call order suggests.
    /// </summary>
    public void AddFontFile(byte[] font)
    {
        try
        {
            var privateFonts = new PrivateFontCollection();

            // The bytes are copied into unmanaged memory because AddMemoryFont takes a pointer
            // rather than an array.
            var pointer = Marshal.AllocCoTaskMem(font.Length);
            Marshal.Copy(font, 0, pointer, font.Length);

            // The collection reads its fonts from this memory for as long as they are used, so it stays allocated.
            privateFonts.AddMemoryFont(pointer, font.Length);

            var length = privateFonts.Families.Length;
            for (var index = 0; index < length; ++index)
            {
                var fontFamily = privateFonts.Families[index];
                _fontFamilies.Add(fontFamily);
            }
        }
        catch (Exception e)
        {
            e.ToString();
        }
    }

    public void AddFontFiles(List<byte[]> fonts)
    {
        foreach (var font in fonts) AddFontFile(font);
    }

    /// <summary>
    /// A negative index such as -1, or one at or past Count, returns null instead of throwing.
    /// </summary>
    public FontFamily GetFontFamily(int fontIndex)
    {
        if (fontIndex >= 0 && fontIndex < _fontFamilies.Count) return _fontFamilies[fontIndex];

        return null;
    }

    public Font GetFont(int fontIndex, float fontSize)
    {
        // A null family passes through as a null Font, so callers must check the result.
        var fontFamily = GetFontFamily(fontIndex);
        if (fontFamily == null) return null;

        return new Font(fontFamily, fontSize);
    }

    public Font GetFont(int fontIndex, float fontSize, FontStyle style)
    {
        var fontFamily = GetFontFamily(fontIndex);
        if (fontFamily == null) return null;

        return new Font(fontFamily, fontSize, style);
    }
}
