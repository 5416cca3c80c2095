namespace com.selraren {

/// <summary>
/// A component whose texts are set anew whenever the language changes.
/// </summary>
public interface ILocalizableComponent {
    void LocalizeComponent();
}
}
