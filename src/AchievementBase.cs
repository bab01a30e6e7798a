/// <summary>
/// Holds an achievement's name and a completion flag that never resets; subclasses override
/// ReportAchievementAction to decide when to call Complete.
/// </summary>
public abstract class AchievementBase
{
    protected string name;
    private bool completed = false;

    public string GetName()
    {
        return name;
    }

    public void Complete()
    {
        completed = true;
    }

    public bool IsCompleted()
    {
        return completed;
    }

    public virtual void ReportAchievementAction(AchievementActions action_name, int data = 0)
    {

    }

}
