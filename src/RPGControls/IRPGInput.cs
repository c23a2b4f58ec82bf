namespace RPGControls
{
    /// <summary>
    /// An input control of the action window: the name of the input it asks for and its value.
    /// </summary>
    public interface IRPGInput
    {
        string InputName { get; }
        object Input { get; }
        bool ValidInput { get; }
    }
}
