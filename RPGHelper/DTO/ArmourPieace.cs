namespace RPGHelper.Game.DTO
{
    /// <summary>
    /// The part of a piece of armour that covers one body part.
    /// </summary>
    public class ArmourPieace
    {
        public string Name { get; set; }
        public string BodyPart { get; set; }
        public int Points { get; set; }

        public override string ToString()
        {
            return $"{this.Name} ({this.Points})";
        }
    }
}
