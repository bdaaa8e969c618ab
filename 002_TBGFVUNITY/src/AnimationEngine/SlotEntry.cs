namespace AnimationEngine
{
	/// <summary>
	/// One entry of a SlotGroup.
	/// </summary>
	internal class SlotEntry
	{
		private bool active;

		internal void Release()
		{
			active = false;
		}

		internal void SetActive(bool active)
		{
			this.active = active;
		}
	}
}
