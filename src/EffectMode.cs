/// <summary>
/// Modes an effect can run in: mission, normal or sped up.
/// </summary>
public enum EffectMode
{
	Mission,
	Normal, 
	SpeedUp
}
