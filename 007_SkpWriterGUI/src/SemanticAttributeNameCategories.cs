namespace SkpWriterGUI
{
    /// <summary>
    /// Kinds of building attributes the writer collects: the CityGML standard ones and the generic ones.
    /// </summary>
    enum SemanticAttributeNameCategories
    {
        Standard = 0,
        Generic = 1
    }
}
