namespace BelneLia.AFR.Infrastructure
{
    /// <summary>
    /// The keys under which the screens are registered in the container.
    /// </summary>
    public static class AFRScreenFactoryKeys
    {
        public const string AFRFlowScreenFactory = "AFRFlowScreen";
        public const string AFRUnitScreenFactory = "AFRUnitScreen";
        public const string AFRWindowScreenFactory = "AFRWindowScreen";
        public const string AFRRAMDataScreenFactory = "AFRRAMDataScreen";
        public const string AFRResultScreenFactory = "AFRResultScreen";
        public const string AFRMessageScreenFactory = "AFRMessageScreen";
    }
}
