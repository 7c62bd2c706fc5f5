/*
 * Autofac module that registers itself; Start must then be called with the built scope so DiHelper
 * resolves types from that container.
 */
using Autofac;
using Allabex.Core;

namespace Allabex.SMEV.DomainObjects {
	public class SmevInitializer : Module {
		protected override void Load(ContainerBuilder builder) {
			builder.RegisterType<SmevInitializer>();
		}

		public void Start(ILifetimeScope container) {
			DiHelper.RegisterResolve(type => container.Resolve(type));
		}
	}
}
