// The tests share the static session values of ZENLEREX.Win.Common.StaticVariable, so they run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
