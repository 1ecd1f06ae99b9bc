/*
 * Registers the given factory with FactoryManager under the type key as a side effect of
 * construction.
 */
using Bridevan.Biblioteca.DatabaseLib;
using Bridevan.Biblioteca.DatabaseLib.Factories;


namespace Bridevan.Biblioteca.DatabaseLib.Factories
{
	public class FactoryInstaller
	{
		public FactoryInstaller(string type, Factory factory)
		{
            FactoryManager.Instance.RegisterFactory(type,factory);
		}

	}
}
