using Xunit;

// The phone's settings (MIVOLIN_PHONE_DATA) and Xamarin.Forms' state are process-wide, so the
// tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
