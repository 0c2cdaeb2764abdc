namespace com.u3d.bases.display.vo
{
    /// <summary>
    /// A display's model is loaded and set up.
    /// </summary>
    public delegate void ModelLoadCallBack(BaseDisplay display);
}
