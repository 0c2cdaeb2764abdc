namespace com.u3d.bases.display.controler
{
    /// <summary>
    /// A walk has ended (arrived, or stopped).
    /// </summary>
    public delegate void MoveEndCallback(BaseControler controler);
}
