/*
 * Holds one map cell's water and the id of the court that owns it; Clone copies both.
 */
namespace Belvalia
{
	public class ProvisionState
	{
		/// <summary>
		/// コートの識別子
		/// </summary>
		public int courtId;
		/// <summary>
		/// 保持する水の量
		/// </summary>
		public int quantityOfWater;

		public ProvisionState Clone()
		{
			ProvisionState ms = new ProvisionState();
			ms.courtId = this.courtId;
			ms.quantityOfWater = this.quantityOfWater;
			return ms;
		}
	}
}
