using Allabex.Core.Multithreading;

namespace Allabex.Core.DomainControllers.Abstract.SimplePresenters
{
    /// <summary>
    /// What a simple presenter does: a titled background command and, once it ran, its result.
    /// </summary>
    public class SimpleModel
    {
        public string Title { get; set; }

        public BackgroundCommand BackgroundCommand { get; set; }

        public object Result { get; set; }
    }
}
