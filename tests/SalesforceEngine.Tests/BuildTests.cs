using Xunit;

namespace SalesforceEngine.Tests
{
  public class BuildTests
  {
    [Fact]
    public void TheEngineAssemblyLoads()
    {
      Assert.Equal("SalesforceEngine", typeof(Devart.AdoNetWrapper.BaseApi).Assembly.GetName().Name);
    }
  }
}
