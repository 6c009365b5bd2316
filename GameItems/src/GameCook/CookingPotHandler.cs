namespace GameCook
{
    /// <summary>
    /// Callback for the cooking pot's trigger events; it receives the pot concerned.
    /// </summary>
    public delegate void CookingPotHandler(CookingPot pot);
}
