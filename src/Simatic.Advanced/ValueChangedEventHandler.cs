namespace Simatic.Advanced
{
    /// <summary>
    /// Represents the method that handles the change of a PLC value.
    /// </summary>
    /// <param name="sender">The changed value.</param>
    /// <param name="e">The old and the new value.</param>
    public delegate void ValueChangedEventHandler(object sender, ValueChangedEventArgs e);
}
