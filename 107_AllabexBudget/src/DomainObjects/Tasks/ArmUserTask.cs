using Allabex.Core.DomainControllers.Tasks;

namespace Allabex.Budget.DomainObjects.Tasks
{
    /// <summary>
    /// The budget module's task run when a user's workstation (ARM) opens.
    /// </summary>
    public class ArmUserTask : IOpenArmUserTask
    {
    }
}
