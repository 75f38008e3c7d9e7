/// <summary>
/// Handler signature: a void method given the BuildingLot concerned.
/// </summary>
public delegate void BuildingLotChangedDelegate(BuildingLot lot);
