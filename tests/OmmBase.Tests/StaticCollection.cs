using Xunit;

namespace OmmBase.Tests
{
    // the library keeps its caches and connections in statics and singletons
    [CollectionDefinition(Name, DisableParallelization = true)]
    public class StaticCollection
    {
        public const string Name = "Library statics";
    }
}
