/// <summary>
/// The notifier's three kinds of notice: message, warning and danger.
/// </summary>
public enum NotifierType { Message, Warning, Danger }
