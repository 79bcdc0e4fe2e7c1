/*
 * Declares an Init contract and a generic base that turns each concrete manager into a singleton
 * of its own type, with an empty overridable Init.
 */
using UnityEngine;
using com.bribevex.Common;

namespace jalrorio
{
	public interface IManager {
		void Init();
	}

	public abstract class Manager<T> : Singleton<T>, IManager where T : Manager<T>, new(){
		
		protected Manager() {
			
		}
		
		public virtual void Init() {

		}
	}
}
