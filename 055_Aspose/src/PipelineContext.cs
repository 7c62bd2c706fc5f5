/// <summary>
/// Holds the state one pipeline shares: a dispatcher, step queue and result collector built once in
/// the constructor and never replaced, plus a configuration, two stage handlers and an active flag
/// that callers swap through plain getters and setters without any checks.
/// </summary>
internal sealed class PipelineContext : ComponentBase
{
    internal PipelineContext()
    {
        this.dispatcher = new EventDispatcher();
        this.queue = new StepQueue();
        this.results = new ResultCollector();
        // The context starts inactive, and the configuration and both stages stay null until their
        // setters are called.
        this.active = false;
    }

    internal ConfigurationSource GetConfiguration()
    {
        return this.configuration;
    }

    internal void SetConfiguration(ConfigurationSource value)
    {
        this.configuration = value;
    }

    internal EventDispatcher GetDispatcher()
    {
        return this.dispatcher;
    }

    internal StepQueue GetQueue()
    {
        return this.queue;
    }

    internal ResultCollector GetResults()
    {
        return this.results;
    }

    internal StageHandler GetFirstStage()
    {
        return this.firstStage;
    }

    /// <summary>
    /// This replaces any earlier handler, and null is accepted.
    /// </summary>
    internal void SetFirstStage(StageHandler handler)
    {
        this.firstStage = handler;
    }

    internal StageHandler GetSecondStage()
    {
        return this.secondStage;
    }

    internal void SetSecondStage(StageHandler handler)
    {
        this.secondStage = handler;
    }

    internal bool IsActive()
    {
        return this.active;
    }

    internal void SetActive(bool value)
    {
        this.active = value;
    }

    private ConfigurationSource configuration;
    private readonly EventDispatcher dispatcher;
    private readonly ResultCollector results;
    private readonly StepQueue queue;
    private StageHandler firstStage;
    private StageHandler secondStage;
    private bool active;
}
