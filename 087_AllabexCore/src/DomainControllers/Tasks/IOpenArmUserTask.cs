namespace Allabex.Core.DomainControllers.Tasks
{
    /// <summary>
    /// The task a module runs when a user's workstation (ARM) opens; registered with <see cref="OpenArmUserTasks"/>.
    /// </summary>
    public interface IOpenArmUserTask
    {
    }
}
