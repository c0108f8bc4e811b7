namespace Simatic.Advanced
{
    /// <summary>
    /// Represents the method that handles the change of a member of a <see cref="PlcObject"/>.
    /// </summary>
    /// <param name="sender">The object whose member changed.</param>
    /// <param name="e">The member with its old and new value.</param>
    public delegate void PlcMemberChangedEventHandler(object sender, PlcMemberChangedEventArgs e);
}
