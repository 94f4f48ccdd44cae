namespace DelveDeeper.Graphics
{
    /// <summary>
    /// The king's face frames: 1-based 135-pixel columns of Statboxes\popUpFaces, in FaceType
    /// order, the talking faces (neutral, happy, sad) with their second frame beside the first.
    /// </summary>
    public enum KingTextureLocXs
    {
        NEUTRAL_1 = 1,
        NEUTRAL_2,
        HAPPY_1,
        HAPPY_2,
        SAD_1,
        SAD_2,
        AWAITS,
        BORED,
        EXCITED,
        PLEASED,
        UNHAPPY
    }
}
