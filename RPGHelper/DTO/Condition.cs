/*
 * Holds the name of one condition on a player card.
 */
namespace RPGHelper.Game.DTO
{
    public class Condition
    {
        public string Name { get; set; }
    }
}
