namespace RPGHelper.Game.DTO
{
    /// <summary>
    /// A value an action still waits for, asked on the actor's side or, with Opponent set, on the
    /// opponent's.
    /// </summary>
    public class ActionInput
    {
        public string Name { get; set; }
        public bool Opponent { get; set; }
        public bool Number { get; set; }
    }
}
