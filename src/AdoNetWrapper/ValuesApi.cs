/*
 * Holds a values wrapper so that GetObjectWrapper can return it to the API layer.
 */
namespace Devart.AdoNetWrapper
{
  public class ValuesApi : LastErrorApi
  {
    private ValuesWrapper valuesWrapper;
    internal ValuesApi(ValuesWrapper valuesWrapper)
    {
      this.valuesWrapper = valuesWrapper;
    }

    public override object GetObjectWrapper() { return valuesWrapper; }
  }
}
