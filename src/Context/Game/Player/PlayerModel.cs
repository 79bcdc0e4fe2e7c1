/*
 * Player model singleton that implements the IModelSingleton hooks for init, clear, data load, the
 * login stages, hall entry and per-frame tick; every hook body is empty, so calling one has no
 * effect.
 */
using com.bribevex.Common;
using com.bribevex.SDK;

namespace com.bribevex.Context.Game.Player
{
	public class PlayerModel : Singleton<PlayerModel>, IModelSingleton
	{

		public void Init()
		{
            
		}

		public void Clear()
		{
            
		}

		public void OnLoadData()
		{
		}

		public void OnHumanLoginBefore()
		{
		}

		public void OnHumanLogin()
		{
		}

		public void OnHumanLoginAfter()
		{
		}

		public void AfterEnterHallScene()
		{
		}



		public void Tick(float deltaTimeInSecond)
		{
		}
	}
}
