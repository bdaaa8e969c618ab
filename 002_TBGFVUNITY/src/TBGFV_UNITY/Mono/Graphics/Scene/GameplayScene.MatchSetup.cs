namespace TBGFV_UNITY.Mono.Graphics.Scene
{
	public partial class GameplayScene
	{
		private ComputerPlayer computer;

		/// <summary>
		/// How many local players' controls are polled; any other player is driven through its
		/// input state by something else.
		/// </summary>
		public GameplayScene SetPlayerCount(int count)
		{
			playerCount = count;
			return this;
		}

		/// <summary>
		/// The computer that plays player two.
		/// </summary>
		public GameplayScene SetComputer(ComputerPlayer computer)
		{
			this.computer = computer;
			return this;
		}

		/// <summary>
		/// Takes the operator and boards of the session's current match.
		/// </summary>
		public override void Load()
		{
			Match match = GameSession.GetInstance().CurrentMatch();
			mSceneOperator = match.Operator();
			mActiveGameboards = match.Boards();
			if (computer != null)
			{
				mSceneOperator.SetComputer(1, computer);
			}
		}
	}
}
