public static class Consts
{
	/// <summary>
	/// Indices of BuildingData.auxiliary_resources: 0-6 are the resource types placed on a building, Material their
	/// total.
	/// </summary>
	public enum AuxiliaryResource
	{
		Material = 7,
	}
}
