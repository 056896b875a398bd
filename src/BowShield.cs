/// <summary>
/// When its time runs out, this shield reports through playe_skills.BowShieldDeactivated instead of
/// the base handler.
/// </summary>
public class BowShield : EnergyShield
{
    public PlayerSkills playe_skills;

    protected override void Deactivated()
    {
        playe_skills.BowShieldDeactivated();
    }
}
