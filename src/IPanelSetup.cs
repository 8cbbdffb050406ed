/// <summary>
/// Components beside a Panel that Panel.Awake hands the panel to, e.g. AnimatedPanel.
/// </summary>
public interface IPanelSetup
{
    void SetupPanel(Panel panel);
}
