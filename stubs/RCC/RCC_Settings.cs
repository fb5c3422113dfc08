// Stand-in for Realistic Car Controller (RCC_Settings): the shared settings, always available.
public class RCC_Settings
{
    public enum ControllerType
    {
        Keyboard,
        Mobile
    }

    public static RCC_Settings instance = new RCC_Settings();

    /// <summary>Kept only: the cars read the Vertical/Horizontal inputs whatever it says.</summary>
    public ControllerType controllerType = ControllerType.Keyboard;
}
