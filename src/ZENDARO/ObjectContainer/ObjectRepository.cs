using Funq;

namespace ZENDARO.ObjectContainer
{
    /// <summary>
    /// A store of objects of one application (a channel, a cal kit, ...): its own container.
    /// </summary>
    public interface IAppObjectStore
    {
        Container NamedStore { get; }
    }

    public class AppObjectStore : IAppObjectStore
    {
        private readonly Container _namedStore = new Container();

        public Container NamedStore
        {
            get { return _namedStore; }
        }
    }

    /// <summary>
    /// The containers of the program: Instance() is the repository in which each application
    /// registers its named IAppObjectStore; GetAppObjectStoreContainer() is the one container that
    /// the factories of the whole program register their services in and resolve them from.
    /// </summary>
    public static class ObjectRepository
    {
        private static readonly Container Repository = new Container();
        private static readonly IAppObjectStore AppStore = new AppObjectStore();

        public static Container Instance()
        {
            return Repository;
        }

        public static Container GetAppObjectStoreContainer()
        {
            return AppStore.NamedStore;
        }
    }
}
