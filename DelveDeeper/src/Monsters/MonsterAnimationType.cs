namespace DelveDeeper.Monsters
{
    /// <summary>
    /// Combat's names for the monsters' own animation numbers (IDLE = 1, MOVING = 2,
    /// MOVING_FORWARD_TO_ATTACK = 5), passed as ints to UpdateAnimationType. Attacking is the
    /// walk forward that leads into the swing which sets isStriking.
    /// </summary>
    public enum MonsterAnimationType
    {
        Idle = 1,
        Walking = 2,
        Attacking = 5
    }
}
