namespace Sinumerik.Advanced
{
    /// <summary>Represents the method that handles the change of an NC value.</summary>
    /// <param name="sender">The value that has changed.</param>
    /// <param name="e">The old and the new value.</param>
    public delegate void ValueChangedEventHandler(object sender, ValueChangedEventArgs e);

    /// <summary>Represents the method that handles the change of an NC value of the framework type <typeparamref name="T"/>.</summary>
    /// <typeparam name="T">The framework type of the value.</typeparam>
    /// <param name="sender">The value that has changed.</param>
    /// <param name="e">The old and the new value.</param>
    public delegate void ValueChangedEventHandler<T>(object sender, ValueChangedEventArgs<T> e);
}
