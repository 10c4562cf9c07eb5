/*
 * Parses one appearance element of a SAX-fed GML stream into an AppearanceMember, reading each
 * surfaceDataMember as exactly one X3DMaterial, ParameterizedTexture or GeoreferencedTexture.
 * StartElement marks the element being entered with a bit flag and creates the matching data
 * object. Characters buffers text only while one of the leaf flags is set. EndElement converts the
 * buffered text into fields of the current material or texture and then empties the buffer. When
 * built as a local appearance handler, each SAX event is first forwarded to the parent handler.
 * NullAppearanceMemberHandler consumes an appearance subtree without building anything.
 */
using System;
using System.Text;
using System.Text.RegularExpressions;
using MelnoNo.Shared;
using Org.System.Xml.Sax;
using MelnoNo.Shared.Common_Interfaces;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace MELLAZO.GMLParser
{
    /// <summary>
    /// Works on m_curObject, which is cast to AppearanceMember, and on the model's theme list.
    /// </summary>
    internal class AppearanceMemberHandler : SimpleBitMaskGMLHandler
    {
        /// <summary>
        /// Element flags for the base-class Enter, Leave and IsIn calls. Each is a distinct power
        /// of two, so several can be set in one mask, for example TARGET inside
        /// PARAMETERIZEDTEXTURE.
        /// </summary>
        protected uint EMPTYSURFACEDATA = 0;
        protected uint BORDERCOLOR = 1;
        protected uint TRANSPARENCY = 2;
        protected uint DIFFUSECOLOR = 4;
        protected uint TARGET = 8;
        protected uint IMAGEURI = 16;
        protected uint PARAMETERIZEDTEXTURE = 32;
        protected uint X3DMATERIAL = 64;
        protected uint TEXTURECOORDINATES = 128;
        protected uint WRAPMODE = 256;
        protected uint GEOREFERENCEDTEXTURE = 512;
        protected uint THEME = 1024;
        protected uint AMBIENTINTENSITY = 2048;
        protected uint EMISSIVECOLOR = 4096;
        protected uint SPECULARCOLOR = 8192;
        protected uint SHININESS = 16384;
        protected uint ISSMOOTH = 32768;
        protected uint PREFERWORLDFILE = 65536;
        protected uint REFERENCEPOINT = 131072;
        protected uint ORIENTATION = 262144;
        protected uint POS = 524288;
        protected uint MIMETYPE = 1048576;
        protected uint TEXTURETYPE = 2097152;

        /// <summary>
        /// Holds the text of the leaf element being read. It is emptied only in EndElement, and
        /// only for elements that set element_parsed.
        /// </summary>
        protected readonly StringBuilder m_CharBuffer;

        /// <summary>
        /// When true, every SAX event is passed to m_ParentHandler before it is handled here, so a
        /// parent handler is required in this mode.
        /// </summary>
        protected readonly bool m_bIsLocalAppearanceHandler;
        /// <summary>
        /// The surfaceDataMember being filled. It is set when one opens and set to null when it
        /// closes, so material and texture elements need an enclosing surfaceDataMember.
        /// </summary>
        protected SurfaceDataMember m_curSurfaceData;
        /// <summary>
        /// The ParameterizedTexture target opened last. Its textureCoordinates children are stored
        /// in it.
        /// </summary>
        protected ParameterizedTexture.Target m_curTextureTarget;
        /// <summary>
        /// The ring reference from the last textureCoordinates start tag. It is used as the key
        /// when that element closes.
        /// </summary>
        protected string m_curTexCoordRing;

        protected readonly GMLStatistics m_GMLStatistics;
        /// <summary>
        /// Extracts numbers from whitespace-separated lists such as colors and texture coordinates.
        /// </summary>
        protected readonly Regex m_FloatRegex;

        public AppearanceMemberHandler(GMLStatistics GMLStatistics,
            CityModel model, IGMLParserChunkReceiver receiver, bool bIsLocalAppearanceHandler, bool bSaveOtherTags)
            : base(model, receiver, null, bSaveOtherTags)
        {
            this.m_bIsLocalAppearanceHandler = bIsLocalAppearanceHandler;
            this.m_GMLStatistics = GMLStatistics;
            this.m_CharBuffer = new StringBuilder();
            // Matches an optional sign, optional digits and a dot, required digits and an optional
            // exponent. For example, "-0.5 1e-3 .25" gives three matches.
            this.m_FloatRegex = new Regex(
                @"[-+]?([0-9]*\.)?[0-9]+([eE][-+]?[0-9]+)?",
                RegexOptions.Singleline);
        }

        /// <summary>
        /// Always returns this handler, so nested elements stay with it until the appearance itself
        /// ends in EndElement.
        /// </summary>
        public override SimpleGMLHandler StartElement(string uri, string localname, string qname, IAttributes attrs)
        {
            if (this.m_bIsLocalAppearanceHandler)
            {
                this.m_ParentHandler.StartElement(uri, localname, qname, attrs);
            }

            switch (localname)
            {
                case "surfaceDataMember":
                    // The new surface data is registered with the appearance at once, before its
                    // content is parsed. Later elements fill it through m_curSurfaceData.
                    this.m_curSurfaceData = new SurfaceDataMember();
                    var appearanceMember = (AppearanceMember)m_curObject;
                    if (this.m_bIsLocalAppearanceHandler)
                    {
                        // A local appearance is accepted only under a Generic3DObject.
                        if (!(m_curObject.Parent is Generic3DObject))
                        {
                            throw new GMLParserException("Appearance muss zu einem Generic3DObject gehören");
                        }
                        appearanceMember.AddToSurfaceDataMembers(this, this.m_curSurfaceData, true);
                    }
                    else
                    {
                        appearanceMember.AddToSurfaceDataMembers(this, this.m_curSurfaceData, false);
                    }
                    break;

                case "X3DMaterial":
                    this.Enter(this.X3DMATERIAL);
                    // A surfaceDataMember may carry only one of material, parameterized texture or
                    // georeferenced texture. A second one of any kind throws.
                    if ((this.m_curSurfaceData.m_Material != null) ||
                        (this.m_curSurfaceData.m_Texture != null) ||
                        (this.m_curSurfaceData.m_GeoReferencedTexture != null))
                    {
                        throw new GMLParserException("Multiple surfaceDataMember");
                    }
                    this.m_curSurfaceData.m_Material = new X3DMaterial();
                    break;

                case "ParameterizedTexture":
                    this.Enter(this.PARAMETERIZEDTEXTURE);
                    if ((this.m_curSurfaceData.m_Material != null) ||
                        (this.m_curSurfaceData.m_Texture != null) ||
                        (this.m_curSurfaceData.m_GeoReferencedTexture != null))
                    {
                        throw new GMLParserException("Multiple surfaceDataMember");
                    }
                    this.m_curSurfaceData.m_Texture = new ParameterizedTexture();
                    break;

                case "GeoreferencedTexture":
                    Enter(GEOREFERENCEDTEXTURE);
                    if ((this.m_curSurfaceData.m_Material != null) ||
                        (this.m_curSurfaceData.m_Texture != null) ||
                        (this.m_curSurfaceData.m_GeoReferencedTexture != null))
                    {
                        throw new GMLParserException("Multiple surfaceDataMember");
                    }
                    this.m_curSurfaceData.m_GeoReferencedTexture = new GeoreferencedTexture();
                    break;

                case "transparency":
                    Enter(this.TRANSPARENCY);
                    break;

                case "diffuseColor":
                    Enter(this.DIFFUSECOLOR);
                    break;

                case "ambientIntensity":
                    Enter(this.AMBIENTINTENSITY);
                    break;

                case "emissiveColor":
                    Enter(this.EMISSIVECOLOR);
                    break;

                case "specularColor":
                    Enter(this.SPECULARCOLOR);
                    break;

                case "shininess":
                    Enter(this.SHININESS);
                    break;

                case "isSmooth":
                    Enter(this.ISSMOOTH);
                    break;

                case "imageURI":
                    Enter(this.IMAGEURI);
                    break;

                case "mimeType":
                    Enter(this.MIMETYPE);
                    break;

                case "textureType":
                    Enter(this.TEXTURETYPE);
                    break;

                case "borderColor":
                    Enter(this.BORDERCOLOR);
                    break;

                case "wrapMode":
                    Enter(this.WRAPMODE);
                    break;

                case "target":
                    Enter(this.TARGET);
                    // Only a texture target carries its id in a uri attribute and holds child
                    // elements. Material and georeferenced targets take their id from text when
                    // the element closes.
                    if (this.IsIn(this.PARAMETERIZEDTEXTURE))
                    {
                        ParameterizedTexture.Target target = new ParameterizedTexture.Target(this.m_curSurfaceData.Texture);
                        this.m_curTextureTarget = target;
                        try
                        {
                            if ((attrs.Length > 0) && (attrs.IsSpecified("uri")))
                            {
                                string uriFragment = attrs.GetValue("uri");
                                // A leading '#' is stripped, so uri="#id" is stored as "id". The
                                // target is added to the texture here, so later textureCoordinates
                                // elements can attach to it.
                                target.m_Target = (uriFragment.StartsWith("#")) ? uriFragment.Remove(0, 1) : uriFragment;
                                this.m_curSurfaceData.Texture.Targets.Add(target);
                            }
                            else
                            {
                                throw new GMLParserException("target has no uri");
                            }
                        }
                        catch (ArgumentException)
                        {
                            // An ArgumentException from the attribute access is reported as the
                            // same missing-uri error.
                            throw new GMLParserException("target has no uri");
                        }
                    }
                    break;

                case "textureCoordinates":
                    Enter(this.TEXTURECOORDINATES);
                    try
                    {
                        // The ring attribute is required. It is only read here and is used when
                        // the element closes.
                        if ((attrs.Length > 0) && (attrs.IsSpecified("ring")))
                        {
                            m_curTexCoordRing = attrs.GetValue("ring");
                        }
                        else
                        {
                            throw new GMLParserException("textureCoordinates are not mapped on LinearRing");
                        }
                    }
                    catch (ArgumentException)
                    {
                        throw new GMLParserException("textureCoordinates are not mapped on LinearRing");
                    }
                    break;

                case "theme":
                    Enter(this.THEME);
                    break;

                case "preferWorldFile":
                    this.Enter(this.PREFERWORLDFILE);
                    break;

                case "referencePoint":
                    this.Enter(this.REFERENCEPOINT);
                    break;

                case "orientation":
                    this.Enter(this.ORIENTATION);
                    break;

                case "pos":
                    // pos is tracked only inside referencePoint. Elsewhere it sets no flag, so
                    // EndElement ignores it.
                    if (this.IsIn(this.REFERENCEPOINT))
                    {
                        this.Enter(this.POS);
                    }
                    break;
            }

            return this;
        }
        /// <summary>
        /// Returns true only when the closing tag is this handler's own element. Every other tag
        /// returns false.
        /// </summary>
        public override bool EndElement(string uri, string localname, string qname)
        {
            if (this.m_bIsLocalAppearanceHandler)
            {
                this.m_ParentHandler.EndElement(uri, localname, qname);
            }

            bool element_parsed = false;

            // The appearance element itself is closing, so the finished object is handed on and
            // this handler's state is reset.
            if (qname == this.m_curQName)
            {
                var appearance_member = (AppearanceMember)m_curObject;
                // An appearance whose theme is "NoTheme" adds that name to the model's theme list
                // once, as the theme element does for named themes.
                if (appearance_member.Theme == "NoTheme" && !m_Model.m_AppearanceThemes.Contains("NoTheme"))
                {
                    m_Model.m_AppearanceThemes.Add("NoTheme");
                }

                this.SaveCurrentPostObjects();

                if (null != this.m_ParentHandler)
                {
                    // The parent is notified before PreObjects and PostObjects are dropped, so it
                    // still sees them.
                    this.m_ParentHandler.OnChildParsed(this);
                }

                if (!this.m_bSaveOtherTags)
                {
                    this.m_curObject.PreObjects = null;
                    this.m_curObject.PostObjects = null;
                }

                this.m_curObject = null;
                return true;
            }
            switch (localname) 
            {
                case "surfaceDataMember":
                    // Material and texture elements after this point need a new surfaceDataMember.
                    this.m_curSurfaceData = null;
                    break;

                case "X3DMaterial":
                    this.Leave(this.X3DMATERIAL);
                    break;

                case "ParameterizedTexture":
                    this.Leave(this.PARAMETERIZEDTEXTURE);
                    break;

                case "GeoreferencedTexture":
                    Leave(GEOREFERENCEDTEXTURE);
                    break;

                case "transparency":
                    // Only a material accepts transparency. The text must parse as an
                    // invariant-culture float, so an empty text throws a FormatException.
                    if (this.IsIn(this.X3DMATERIAL))
                    {
                        this.m_curSurfaceData.Material.m_Transparency = Convert.ToSingle(this.m_CharBuffer.ToString(), System.Globalization.CultureInfo.InvariantCulture);
                        this.Leave(this.TRANSPARENCY);
                        element_parsed = true;
                        break;
                    }
                    throw new GMLParserException("unexpected \"transparency\"");
                case "ambientIntensity":
                    if (!this.IsIn(this.X3DMATERIAL))
                    {
                        throw new GMLParserException("unexpected \"ambientIntensity\"");
                    }
                    this.m_curSurfaceData.Material.m_AmbientIntensity = Convert.ToSingle(this.m_CharBuffer.ToString(), System.Globalization.CultureInfo.InvariantCulture);
                    this.Leave(this.AMBIENTINTENSITY);
                    element_parsed = true;
                    break;
                case "shininess":
                    if (!this.IsIn(this.X3DMATERIAL))
                    {
                        throw new GMLParserException("unexpected \"shininess\"");
                    }
                    this.m_curSurfaceData.Material.m_Shininess = Convert.ToSingle(this.m_CharBuffer.ToString(), System.Globalization.CultureInfo.InvariantCulture);
                    this.Leave(this.SHININESS);
                    element_parsed = true;
                    break;
                case "isSmooth":
                    if (!this.IsIn(this.X3DMATERIAL))
                    {
                        throw new GMLParserException("unexpected \"isSmooth\"");
                    }
                    // Convert.ToBoolean accepts only "True" or "False" in any case, with
                    // surrounding whitespace. A value such as "1" throws a FormatException.
                    this.m_curSurfaceData.Material.m_bIsSmooth = Convert.ToBoolean(this.m_CharBuffer.ToString(), System.Globalization.CultureInfo.InvariantCulture);
                    this.Leave(this.ISSMOOTH);
                    element_parsed = true;
                    break;

                case "diffuseColor":
                    if (!this.IsIn(this.X3DMATERIAL))
                    {
                        throw new GMLParserException("unexpected \"diffuseColor\"");
                    }
                    string diffuseColor = this.m_CharBuffer.ToString();
                    MatchCollection diffuseColorVals = this.m_FloatRegex.Matches(diffuseColor);
                    // Exactly three numbers are required. For example, "0.8 0.2 0.1" sets the RGB
                    // to 0.8, 0.2 and 0.1, while "0.8 0.2" only logs a warning and leaves the
                    // color unchanged.
                    if (diffuseColorVals.Count == 3)
                    {
                        this.m_curSurfaceData.Material.m_DiffuseColor[0] = Convert.ToSingle(diffuseColorVals[0].ToString(), System.Globalization.CultureInfo.InvariantCulture);
                        this.m_curSurfaceData.Material.m_DiffuseColor[1] = Convert.ToSingle(diffuseColorVals[1].ToString(), System.Globalization.CultureInfo.InvariantCulture);
                        this.m_curSurfaceData.Material.m_DiffuseColor[2] = Convert.ToSingle(diffuseColorVals[2].ToString(), System.Globalization.CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        m_GMLStatistics.AddWarning("Error in Material: diffuseColor", 1);
                    }
                    this.Leave(this.DIFFUSECOLOR);
                    element_parsed = true;
                    break;

                case "emissiveColor":
                    if (!this.IsIn(this.X3DMATERIAL))
                    {
                        throw new GMLParserException("unexpected \"emissiveColor\"");
                    }
                    string emisiveColor = this.m_CharBuffer.ToString();
                    MatchCollection emisiveColorVals = this.m_FloatRegex.Matches(emisiveColor);
                    if (emisiveColorVals.Count == 3)
                    {
                        this.m_curSurfaceData.Material.m_EmisiveColor[0] = Convert.ToSingle(emisiveColorVals[0].ToString(), System.Globalization.CultureInfo.InvariantCulture);
                        this.m_curSurfaceData.Material.m_EmisiveColor[1] = Convert.ToSingle(emisiveColorVals[1].ToString(), System.Globalization.CultureInfo.InvariantCulture);
                        this.m_curSurfaceData.Material.m_EmisiveColor[2] = Convert.ToSingle(emisiveColorVals[2].ToString(), System.Globalization.CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        m_GMLStatistics.AddWarning("Error in Material: emissiveColor", 1);
                    }
                    this.Leave(this.EMISSIVECOLOR);
                    element_parsed = true;
                    break;

                case "specularColor":
                    if (!this.IsIn(this.X3DMATERIAL))
                    {
                        throw new GMLParserException("unexpected \"specularColor\"");
                    }
                    string specularColor = this.m_CharBuffer.ToString();
                    MatchCollection specularColorVals = this.m_FloatRegex.Matches(specularColor);
                    if (specularColorVals.Count == 3)
                    {
                        this.m_curSurfaceData.Material.m_SpecularColor[0] = Convert.ToSingle(specularColorVals[0].ToString(), System.Globalization.CultureInfo.InvariantCulture);
                        this.m_curSurfaceData.Material.m_SpecularColor[1] = Convert.ToSingle(specularColorVals[1].ToString(), System.Globalization.CultureInfo.InvariantCulture);
                        this.m_curSurfaceData.Material.m_SpecularColor[2] = Convert.ToSingle(specularColorVals[2].ToString(), System.Globalization.CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        m_GMLStatistics.AddWarning("Error in Material: specularColor", 1);
                    }
                    this.Leave(this.SPECULARCOLOR);
                    element_parsed = true;
                    break;

                case "imageURI":
                    // A texture field goes to whichever texture kind is open. Outside both kinds
                    // the element throws.
                    if (this.IsIn(this.PARAMETERIZEDTEXTURE))
                    {
                        this.m_curSurfaceData.Texture.m_ImageURI = this.m_CharBuffer.ToString();
                    }
                    else if (IsIn(GEOREFERENCEDTEXTURE))
                    {
                        this.m_curSurfaceData.GeoReferencedTexture.m_ImageURI = this.m_CharBuffer.ToString();
                    }
                    else
                    {
                        throw new GMLParserException("unexpected \"imageURI\"");
                    }
                    this.Leave(this.IMAGEURI);
                    element_parsed = true;
                    break;

                case "mimeType":
                    if (this.IsIn(this.PARAMETERIZEDTEXTURE))
                    {
                        this.m_curSurfaceData.Texture.m_MimeType = this.m_CharBuffer.ToString();
                    }
                    else if (IsIn(GEOREFERENCEDTEXTURE))
                    {
                        this.m_curSurfaceData.GeoReferencedTexture.m_MimeType = this.m_CharBuffer.ToString();
                    }
                    else
                    {
                        throw new GMLParserException("unexpected \"imageURI\"");
                    }
                    this.Leave(this.MIMETYPE);
                    element_parsed = true;
                    break;

                case "textureType":
                    if (this.IsIn(this.PARAMETERIZEDTEXTURE))
                    {
                        this.m_curSurfaceData.Texture.m_TextureType = this.m_CharBuffer.ToString();
                    }
                    else if (IsIn(GEOREFERENCEDTEXTURE))
                    {
                        this.m_curSurfaceData.GeoReferencedTexture.m_TextureType = this.m_CharBuffer.ToString();
                    }
                    else
                    {
                        throw new GMLParserException("unexpected \"imageURI\"");
                    }
                    this.Leave(this.TEXTURETYPE);
                    element_parsed = true;
                    break;

                case "borderColor":
                    if (this.IsIn(this.PARAMETERIZEDTEXTURE))
                    {
                        this.m_curSurfaceData.Texture.m_BorderColor = this.m_CharBuffer.ToString();
                    }
                    else if (IsIn(GEOREFERENCEDTEXTURE))
                    {
                        this.m_curSurfaceData.GeoReferencedTexture.m_BorderColor = this.m_CharBuffer.ToString();
                    }
                    else
                    {
                        throw new GMLParserException("unexpected \"imageURI\"");
                    }
                    this.Leave(this.BORDERCOLOR);
                    element_parsed = true;
                    break;

                case "wrapMode":
                    // wrapMode is read only for a parameterized texture. Elsewhere its text is
                    // dropped without an error.
                    this.Leave(this.WRAPMODE);
                    if (this.IsIn(this.PARAMETERIZEDTEXTURE))
                    {
                        this.m_curSurfaceData.Texture.m_WrapMode = this.m_CharBuffer.ToString();
                    }
                    element_parsed = true;
                    break;

                case "target":
                    // A material target stores its text id without a leading '#'. A georeferenced
                    // target stores the text unchanged. A parameterized target was already stored
                    // in StartElement, so here it only leaves the flag.
                    if (this.IsIn(this.X3DMATERIAL))
                    {
                        string targ = this.m_CharBuffer.ToString();
                        targ = targ.StartsWith("#") ? targ.Remove(0, 1) : targ;
                        this.m_curSurfaceData.Material.Targets.Add(targ);
                    }
                    else if (!this.IsIn(this.PARAMETERIZEDTEXTURE))
                    {
                        if (IsIn(GEOREFERENCEDTEXTURE))
                        {
                            this.m_curSurfaceData.GeoReferencedTexture.Targets.Add(this.m_CharBuffer.ToString());
                        }
                        else
                        {
                            throw new GMLParserException("unexpected \"target\"");
                        }
                    }
                    this.Leave(this.TARGET);
                    element_parsed = true;
                    break;

                case "textureCoordinates":
                    if (!this.IsIn(this.PARAMETERIZEDTEXTURE))
                    {
                        throw new GMLParserException("unexpected \"textureCoordinates\"");
                    }
                    string parseChars = this.m_CharBuffer.ToString();
                    // Numbers are paired as (s, t). For example, "0 0 1 0 1 1" gives three
                    // coordinates: (0,0), (1,0) and (1,1). An odd count throws.
                    MatchCollection textureCoordinates = this.m_FloatRegex.Matches(parseChars);
                    if (((uint)textureCoordinates.Count) % 2 != 0)
                    {
                        throw new GMLParserException("Texturcoordinate failure: count is not even");
                    }
                    IList<IVertexTextureCoordinate> coords = new List<IVertexTextureCoordinate>();
                    for (int i = 0; i < textureCoordinates.Count / 2; i++)
                    {
                        string text1 = textureCoordinates[2 * i].ToString();
                        float valS = Convert.ToSingle(text1, System.Globalization.CultureInfo.InvariantCulture);
                        string text2 = textureCoordinates[(2 * i) + 1].ToString();
                        float valT = Convert.ToSingle(text2, System.Globalization.CultureInfo.InvariantCulture);
                        VertexTextureCoordinate coord = new VertexTextureCoordinate(valS, valT);
                        coords.Add(coord);
                    }
                    try
                    {
                        // A ring of "#r1" is stored under the key "r1".
                        string textureCoordinateRing = this.m_curTexCoordRing.StartsWith("#") ? this.m_curTexCoordRing.Remove(0, 1) : this.m_curTexCoordRing;
                        this.m_curTextureTarget.TargetTextureCoordinates.Add(textureCoordinateRing, coords);
                    }
                    catch (Exception)
                    {
                        // Any exception from storing the list, such as a second set for the same
                        // ring, becomes a warning instead of stopping the parse.
                        m_GMLStatistics.AddWarning("Mulitiple textureCoordinates for same ring", 1);
                    }
                    this.Leave(this.TEXTURECOORDINATES);
                    element_parsed = true;
                    break;

                case "theme":
                    // Each distinct theme name enters the model's list once, in first-seen order.
                    var theme = this.m_CharBuffer.ToString();
                    if (!m_Model.m_AppearanceThemes.Contains(theme))
                    {
                        m_Model.m_AppearanceThemes.Add(theme);
                    }
                    var appearanceMember = (AppearanceMember)this.m_curObject;
                    // Both branches set the theme. In local mode, the appearance must also belong
                    // to a Generic3DObject.
                    if (m_bIsLocalAppearanceHandler)
                    {
                        if (!(m_curObject.Parent is Generic3DObject))
                        {
                            throw new GMLParserException("Appearance muss zu einem Generic3DObject gehören");
                        }
                        appearanceMember.Theme = theme;
                    }
                    else
                    {
                        appearanceMember.Theme = theme;
                    }
                    this.Leave(this.THEME);
                    element_parsed = true;
                    break;

                case "preferWorldFile":
                    if (this.IsIn(this.GEOREFERENCEDTEXTURE))
                    {
                        // bool.Parse accepts "true" or "false" in any case and throws on any other
                        // text.
                        this.m_curSurfaceData.GeoReferencedTexture.m_bPreferWorldFile = bool.Parse(this.m_CharBuffer.ToString());
                    }
                    else
                    {
                        throw new GMLParserException("unexpected \"preferWorldFile\"");
                    }
                    element_parsed = true;
                    this.Leave(this.PREFERWORLDFILE);
                    break;

                case "referencePoint":
                    // Sets no element_parsed, so buffered text from inside referencePoint stays in
                    // the buffer.
                    this.Leave(this.REFERENCEPOINT);
                    break;

                case "pos":
                    // The reference point is taken as the raw pos text and is not split into
                    // numbers.
                    if (IsIn(POS))
                    {
                        if (this.IsIn(this.GEOREFERENCEDTEXTURE))
                        {
                            if (this.IsIn(this.REFERENCEPOINT))
                            {
                                this.m_curSurfaceData.GeoReferencedTexture.m_ReferencePoint = this.m_CharBuffer.ToString();
                            }
                            else
                            {
                                throw new GMLParserException("unexpected \"pos\"");
                            }
                        }
                        this.Leave(POS);
                        element_parsed = true;
                    }
                    break;
                case "orientation":
                    if (!this.IsIn(this.GEOREFERENCEDTEXTURE))
                    {
                        throw new GMLParserException("unexpected \"orientation\"");
                    }
                    this.m_curSurfaceData.GeoReferencedTexture.m_Orientation = this.m_CharBuffer.ToString();
                    this.Leave(this.ORIENTATION);
                    element_parsed = true;
                    break;
            }
            if (element_parsed)
            {
                // Elements that set no element_parsed, such as referencePoint, leave their text in
                // the buffer, so it is prepended to the next buffered value.
                this.m_CharBuffer.Remove(0, this.m_CharBuffer.Length);
            }
            // Any tag other than the handler's own element reports that the appearance is not
            // finished.
            return false;
        }

        public override void Characters(char[] chars, int start, int length)
        {
            if (this.m_bIsLocalAppearanceHandler)
            {
                this.m_ParentHandler.Characters(chars, start, length);
            }

            // The container flags for material and textures are not checked here. Text between
            // container elements is buffered only when a leaf flag is also set.
            if (this.IsIn(this.TRANSPARENCY) ||
                this.IsIn(this.DIFFUSECOLOR) ||
                this.IsIn(this.IMAGEURI) ||
                this.IsIn(this.TARGET) ||
                this.IsIn(this.WRAPMODE) ||
                this.IsIn(this.TEXTURECOORDINATES) ||
                this.IsIn(this.THEME) ||
                this.IsIn(this.AMBIENTINTENSITY) ||
                this.IsIn(this.EMISSIVECOLOR) ||
                this.IsIn(this.SPECULARCOLOR) ||
                this.IsIn(this.SHININESS) ||
                this.IsIn(this.ISSMOOTH) ||
                this.IsIn(this.PREFERWORLDFILE) ||
                this.IsIn(this.REFERENCEPOINT) ||
                this.IsIn(this.ORIENTATION) ||
                this.IsIn(this.POS) || 
                this.IsIn(this.MIMETYPE) ||
                this.IsIn(this.TEXTURETYPE) || 
                this.IsIn(this.BORDERCOLOR))
            {
                this.m_CharBuffer.Append(chars, start, length);
            }
        }
    }
    /// <summary>
    /// Returns itself for every nested element and ignores text, so an appearance subtree is
    /// skipped. Only EndElement runs the base-class logic.
    /// </summary>
    internal class NullAppearanceMemberHandler : SimpleGMLHandler
    {
        public NullAppearanceMemberHandler(CityModel model, IGMLParserChunkReceiver receiver, bool bSaveOtherTags)
            : base(model, receiver, null, bSaveOtherTags)
        {
        }

        public override SimpleGMLHandler StartElement(string uri, string localname, string qname, IAttributes attrs)
        {
            return this;
        }

        public override bool EndElement(string uri, string localname, string qname)
        {
            return base.EndElement(uri, localname, qname);
        }

        public override void Characters(char[] chars, int start, int length)
        {
        }
    }
}
