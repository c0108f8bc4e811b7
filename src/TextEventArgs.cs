/// <summary>
/// Event data that carries a single string, set by the constructor and readable or replaceable
/// through the accessors.
/// </summary>
internal sealed class TextEventArgs : System.EventArgs
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private string value;

    public TextEventArgs(string param)
    {
        this.SetValue(param);
    }

    public string GetValue()
    {
        return this.value;
    }

    public void SetValue(string value)
    {
        this.value = value;
    }
}
