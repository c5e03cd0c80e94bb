/// <summary>
/// States of a bomb: ticking, or exploding in air or on ground.
/// </summary>
enum BombState
{   
    StateTicking,
    StateExplodingAir,
    StateExplodingGround
}
