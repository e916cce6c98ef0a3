/*
 * Builds a bitmap-font renderer from a text descriptor. Start reads fontParameters line by line,
 * dispatches on each line's first word and turns the rest into key=value pairs. Those pairs become
 * the font's info and common settings, the page textures loaded from Resources, the glyph table
 * and the kerning pairs. RenderStringToTexture then measures a string by summing glyph advances,
 * creates a transparent texture one line high and copies each glyph's pixels from its page,
 * flipping rows. Start must have run first; before that fontCommon is null and rendering throws.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml.Serialization;

public class CustomFontRenderer : MonoBehaviour {

    /// <summary>
    /// The descriptor text that Start parses. Each line is a record type followed by
    /// space-separated key=value pairs.
    /// </summary>
    public TextAsset fontParameters;

    /// <summary>
    /// The font info.
    /// </summary>
    private class FontInfo
    {
        string face;
        int size;
        int bold;
        
        int italic;
        
        string charset;
        
        int unicode;
        
        int stretchH;
        
        int smooth;
        
        int aa;
        
        Vector4 padding;
        
        Vector2 spacing;
        
        /// <summary>
        /// Every key is optional, and a missing key leaves the field at its default. A value that
        /// is not a number makes int.Parse throw FormatException.
        /// </summary>
        public FontInfo(Dictionary<string, string> infoKeys)
        {
            string val;
            if (infoKeys.TryGetValue("face", out val))
            {
                // The face value arrives quoted, and Substring drops the first and last
                // characters, so "\"Arial\"" becomes Arial. A value shorter than two characters
                // throws.
                face = val.Substring(1,val.Length-2);
            }
            
            if (infoKeys.TryGetValue("size", out val))
            {
                size = int.Parse(val);
            }
            
            if (infoKeys.TryGetValue("bold", out val))
            {
                bold = int.Parse(val);
            }
            
            if (infoKeys.TryGetValue("italic", out val))
            {
                italic = int.Parse(val);
            }
            
            if (infoKeys.TryGetValue("charset", out val))
            {
                // Stored as given, with any quotes still in place.
                charset = val;
            }
            
            if (infoKeys.TryGetValue("unicode", out val))
            {
                unicode = int.Parse(val);
            }
            
            if (infoKeys.TryGetValue("smooth", out val))
            {
                smooth = int.Parse(val);
            }
            
            if (infoKeys.TryGetValue("aa", out val))
            {
                aa = int.Parse(val);
            }
            
            if (infoKeys.TryGetValue("padding", out val))
            {
                // Expects four comma-separated numbers such as "1,2,3,4". Fewer than four throws
                // IndexOutOfRangeException.
                string[] split = val.Split(new char[] {','});
                padding = new Vector4(float.Parse(split[0]),
                                      float.Parse(split[1]),
                                      float.Parse(split[2]),
                                      float.Parse(split[3]));
            }
            
            if (infoKeys.TryGetValue("spacing", out val))
            {
                string[] split = val.Split(new char[] {','});
                spacing = new Vector2(float.Parse(split[0]),
                                      float.Parse(split[1]));
            }
        }
    }
	
	/// <summary>
	/// The font common.
	/// </summary>
	private class FontCommon
	{
		/// <summary>
		/// Sets the height of every rendered texture and is the reference for flipping destination
		/// rows.
		/// </summary>
		public int lineHeight;

		/// <summary>
		/// The descriptor key is "base", which is a C# keyword, so it is stored under this name.
		/// </summary>
		public int baseVal;

		public int scaleW;

		/// <summary>
		/// Height of a page texture. Source rows are flipped against it.
		/// </summary>
		public int scaleH;

		public int pages;

		public int packed;

        public FontCommon(Dictionary<string, string> infoKeys)
        {
			string val;
			
			if (infoKeys.TryGetValue("lineHeight", out val))
			{
				lineHeight = int.Parse(val);
			}
			
			if (infoKeys.TryGetValue("base", out val))
			{
				baseVal = int.Parse(val);
			}
			
			if (infoKeys.TryGetValue("scaleW", out val))
			{
				scaleW = int.Parse(val);
			}
			
			if (infoKeys.TryGetValue("scaleH", out val))
			{
				scaleH = int.Parse(val);
			}
			
			if (infoKeys.TryGetValue("pages", out val))
			{
				pages = int.Parse(val);
			}
			
			if (infoKeys.TryGetValue("packed", out val))
			{
				packed = int.Parse(val);
			}
        }
    }

	/// <summary>
	/// The font char.
	/// </summary>
	private class FontChar
	{
		public int id;
		/// <summary>
		/// x and y locate the glyph's top-left corner in its page, with y counted from the top.
		/// </summary>
		public int x;
		public int y;
		public int width;
		public int height;
		/// <summary>
		/// Offsets move the glyph within its cell, and xAdvance moves the pen to the next glyph.
		/// </summary>
		public int xOffset;
		public int yOffset;
		public int xAdvance;
		/// <summary>
		/// Key into pages. The page must have loaded, or rendering throws KeyNotFoundException.
		/// </summary>
		public int page;
		public int chnl;

        public FontChar(Dictionary<string, string> infoKeys)
        {
			string val;
			
			if (infoKeys.TryGetValue("id", out val))
			{
				id = int.Parse(val);
			}
			
			if (infoKeys.TryGetValue("x", out val))
			{
				x = int.Parse(val);
			}
			
			if (infoKeys.TryGetValue("y", out val))
			{
				y = int.Parse(val);
			}
			
			if (infoKeys.TryGetValue("width", out val))
			{
				width = int.Parse(val);
			}
			
			if (infoKeys.TryGetValue("height", out val))
			{
				height = int.Parse(val);
			}
			
			// The descriptor uses lower-case keys such as xoffset, which map to the camel-case
			// fields.
			if (infoKeys.TryGetValue("xoffset", out val))
			{
				xOffset = int.Parse(val);
			}
			
			if (infoKeys.TryGetValue("yoffset", out val))
			{
				yOffset = int.Parse(val);
			}
			
			if (infoKeys.TryGetValue("xadvance", out val))
			{
				xAdvance = int.Parse(val);
			}
			
			if (infoKeys.TryGetValue("page", out val))
			{
				page = int.Parse(val);
			}
			
			if (infoKeys.TryGetValue("chnl", out val))
			{
				chnl = int.Parse(val);
			}
        }
    }
    
    /// <summary>
    /// The kerning.
    /// </summary>
    private class Kerning
    {
        public int first;
        
        public int second;

        public int offset;
        
        /// <summary>
        /// Reads the glyph pair and its offset. Missing keys stay 0.
        /// </summary>
        public Kerning(Dictionary<string, string> infoKeys)
        {
			string val;
			
			if (infoKeys.TryGetValue("first", out val))
			{
				first = int.Parse(val);
			}
			
			if (infoKeys.TryGetValue("second", out val))
			{
				second = int.Parse(val);
			}
			
			if (infoKeys.TryGetValue("offset", out val))
			{
				offset = int.Parse(val);
			}
        }
    }

	private static Dictionary<string, int> ls;

	/// <summary>
	/// Works in two passes. The first collects the glyphs and sums their xAdvance to get the width;
	/// for "AB" with advances 10 and 12 the texture is 22 by lineHeight. The second copies each
	/// glyph's pixels into place. A character with no glyph falls back to '?', or is dropped if '?'
	/// is missing too.
	/// </summary>
	public Texture2D RenderStringToTexture(string s)
	{
		// x accumulates the width, and y is fixed at one line height.
		Vector2 tmpPos = new Vector2(0, fontCommon.lineHeight);
        List<FontChar> tmpText = new List<FontChar>();

        foreach (char c in s)
		{
            FontChar tmp;
            // The char converts to its UTF-16 code, which is matched against the glyph ids in the
            // table.
            if (charLookup.TryGetValue(c, out tmp))
			{
                tmpText.Add(tmp);
				tmpPos.x += tmp.xAdvance;
			}
			else
			{
                Debug.Log("Could not find " + c);
                if (charLookup.TryGetValue('?', out tmp))
				{
                    tmpText.Add(tmp);
                    tmpPos.x += tmp.xAdvance;
				}
			}
		}
		
		Texture2D tmpTexture = new Texture2D((int)tmpPos.x, (int)tmpPos.y, TextureFormat.ARGB32, false);
		Color[] tmpColors = tmpTexture.GetPixels();
		
		// Starts every pixel as transparent white, so areas no glyph covers stay clear.
		for (int i = 0; i < tmpColors.Length; i++)
		{
			tmpColors[i] = new Color(1,1,1,0);
		}
		tmpTexture.SetPixels(tmpColors);
		
		Vector2 tmpOrigin = Vector2.zero;
        foreach (FontChar fc in tmpText)
		{
            Texture2D tmpSource = pages[fc.page];
            for (int x = 0; x < fc.width; x++)
			{
                for (int y = 0; y < fc.height; y++)
				{
                    int xSource = x + fc.x;
                    // Descriptor y counts down from the top while texture rows count up; with
                    // scaleH 256 and glyph y 10, row 0 reads source row 245.
                    int ySource = fontCommon.scaleH - (fc.y + y) - 1;
                    Color tmpColor = tmpSource.GetPixel(xSource, ySource);
                    
                    // The destination column is the pen position plus the glyph column plus
                    // xOffset, so overlapping glyphs are overwritten by the later one.
                    int xDest = (int)tmpOrigin.x + x + fc.xOffset;
                    // Flips rows so the top of the line is at the top of the texture: with
                    // lineHeight 32, yOffset 4 and y 0 the pixel lands on row 27.
                    int yDest = fontCommon.lineHeight-((int)tmpOrigin.y + y + fc.yOffset) - 1;

                    tmpTexture.SetPixel(xDest, yDest, tmpColor);
				}
			}
            
            // Advances by the same xAdvance used when measuring, so the glyphs fill exactly the
            // width that was computed.
            tmpOrigin.x += fc.xAdvance;
		}
		
		// Uploads the SetPixel changes. Without it the texture would not show the text.
		tmpTexture.Apply();
		
		return tmpTexture;		
	}

	// Use this for initialization
	void Start () 
	{
        // Lines are handled in file order, and lines whose first word is not listed in the switch
        // are ignored.
        using (System.IO.StringReader rdr = new System.IO.StringReader(fontParameters.text))
        {
            string line;
            while ((line = rdr.ReadLine()) != null)
            {
                string[] col = line.Split(new char[] {' '});
                switch (col[0])
                {
                    case "info":
                    fontInfo = new FontInfo(StringToDictionary(line));
                    break;
                    
                    case "common":
                    fontCommon = new FontCommon(StringToDictionary(line));
                    break;
                    
                    case "page":
                    AddPage(StringToDictionary(line));
                    break;
                    
                    case "char":
                    AddChar(StringToDictionary(line));
                    break;
                    
                    case "kerning":
                    // Kerning records are parsed and stored in this list; the rendering code does
                    // not read it.
                    kerning.Add(new Kerning(StringToDictionary(line)));
                    break;
                }
            }
        }
	}
	
    /// <summary>
    /// Keyed by page id and filled by AddPage only when the texture loads.
    /// </summary>
    private Dictionary<int, Texture2D> pages = new Dictionary<int, Texture2D>();
    /// <summary>
    /// Keyed by glyph id. AddChar throws on a duplicate id.
    /// </summary>
    private Dictionary<int, FontChar> charLookup = new Dictionary<int, FontChar>();
    private List<Kerning> kerning = new List<Kerning>();

	/// <summary>
	/// The debug texture.
	/// </summary>
	private Texture2D debugTexture;

    private FontInfo fontInfo;
    private FontCommon fontCommon;
    
    /// <summary>
    /// Strings to dictionary.
    /// </summary>
    /// <returns>The to dictionary.</returns>
    /// <param name="s">S.</param>
    private Dictionary<string, string> StringToDictionary(string s)
    {
        string[] split = s.Split(new char[] {' '});
        Dictionary<string, string> ret = new Dictionary<string, string>();
        foreach(string d in split)
        {
            string[] kv = d.Split(new char[] {'='});
            if (kv.Length != 2)
                continue;
            
            ret.Add(kv[0], kv[1]);
        }
        
        return ret;
    }

    private void AddChar(Dictionary<string, string> infoKeys)
    {
        FontChar val = new FontChar(infoKeys);
        charLookup.Add(val.id, val);
    }

    /// <summary>
    /// Needs both id and file. The file value is quoted and has an extension: for "\"font_0.png\""
    /// the dot is at index 7, so Substring(1,6) gives font_0. A name with no dot is kept whole,
    /// quotes included.
    /// </summary>
    private void AddPage(Dictionary<string, string> infoKeys)
    {
        string val;
        int id = -1;
        Texture2D tex = null;
        if (infoKeys.TryGetValue("id", out val))
        {
            id = int.Parse(val);
        }

        if (infoKeys.TryGetValue("file", out val))
        {
            if (id != -1)
            {
                int p = val.LastIndexOf(".");
                if (p >= 0)
                {
                    val = val.Substring(1, p-1);
                }

                // Resources.Load takes a path relative to a Resources folder, with no extension. A
                // missing texture is only logged, and that page stays absent.
                Texture2D found = Resources.Load(val, typeof(Texture2D)) as Texture2D;
                if (found == null)
                {
                    Debug.Log("Cannot find front texture. Make sure " + val + " is in a Resources folder"); 
                }
                else
                {
                    pages.Add(id, found);
                }
            }
        }
    }
}
