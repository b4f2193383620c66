using System;

public static class SOLRATIAStringHelper {

    public static string DecodeHtmlChars(string aText)
    {
        // &amp; is decoded after numeric references, so "&amp;#65;" becomes "&#65;".
        string s = aText.Replace("&lt;", "<")
                       .Replace("&gt;", ">")
                       .Replace("&quot;", "\"")
                       .Replace("&apos;", "'");
        var clean = s.Split(new[] { "&#" }, StringSplitOptions.None);
        for (int i = 1; i < clean.Length; i++)
        {
            // For example "a&#65;b" splits into "a" and "65;b", which joins back as "aAb".
            int pos = clean[i].IndexOf(';');
            if (pos < 0)
            {
                // Split removed "&#", and without a ';' this is not a reference, so the prefix is
                // put back.
                clean[i] = "&#" + clean[i];
                continue;
            }
            var tag = clean[i].Substring(0, pos);
            try
            {
                int n = Convert.ToInt32(tag);
                clean[i] = char.ConvertFromUtf32(n) + clean[i].Substring(pos + 1);
            }
            catch { 
                // Not a number, so not a reference either: the prefix is put back.
                clean[i] = "&#" + clean[i];
            }
        }
        return string.Join(string.Empty, clean).Replace("&amp;", "&");
    }
}
