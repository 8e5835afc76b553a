// Stand-in for the product's components' shared context: the launcher hands it to the components.
namespace ZALRIREN.Framework.Components
{
    public interface IComponentsContext
    {
    }

    public class ComponentsContext : IComponentsContext
    {
    }

    public class ComponentsContextFactory
    {
        private IComponentsContext _context;

        public static ComponentsContextFactory Inst { get; } = new ComponentsContextFactory();

        public void SetContext(IComponentsContext context)
        {
            _context = context;
        }
    }
}
