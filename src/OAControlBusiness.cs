/*
 * Builds a tag library named OAControl and registers the Memorandum and DateTimeControl types in
 * it.
 */
namespace OAControl
{
    using Carpa.Windows.Gaml;
    

    /// <summary>
    /// OAControl
    /// </summary>
    public class BusinessControlTagLibrary : TagLibrary
    {
        public BusinessControlTagLibrary():base("OAControl")
        {
            RegisterTag(typeof(Memorandum));
            RegisterTag(typeof(DateTimeControl));
        }
    }
}
