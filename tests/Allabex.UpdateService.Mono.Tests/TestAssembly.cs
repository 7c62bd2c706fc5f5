// The WCF and System.Web hosts of these tests read the same configuration sections, and Mono's configuration
// system fails when two threads read a section for the first time at once, so the test classes run one by one.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
