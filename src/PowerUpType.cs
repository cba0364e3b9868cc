/// <summary>
/// Kinds of pickup that Player.PowerUp reacts to, checked by value.
/// </summary>
public enum PowerUpType
    {
        Invincibility
    }
