// Analytics stand-in for Google Analytics for Unity v4, written from this game's calls: the event hit
// builder keeps what is set; the game builds hits but never sends them, so nothing is logged.
public class EventHitBuilder
{
    string eventCategory = string.Empty;
    string eventAction = string.Empty;
    string eventLabel = string.Empty;

    public EventHitBuilder SetEventCategory(string eventCategory)
    {
        this.eventCategory = eventCategory;
        return this;
    }

    public EventHitBuilder SetEventAction(string eventAction)
    {
        this.eventAction = eventAction;
        return this;
    }

    public EventHitBuilder SetEventLabel(string eventLabel)
    {
        this.eventLabel = eventLabel;
        return this;
    }
}
