using System;
using TMPro;

/// <summary>
/// The two texts of one kind of notifier message, set in the Inspector.
/// </summary>
[Serializable]
public class UIMessage
{
    public TextMeshProUGUI title;
    public TextMeshProUGUI description;
}
