/// <summary>
/// Data behind a TTUIPage; a page's own data class derives from it.
/// </summary>
public class UIDate
{
    public virtual void ClearDate()
    {
    }

    public virtual void Reflesh()
    {
    }
}
