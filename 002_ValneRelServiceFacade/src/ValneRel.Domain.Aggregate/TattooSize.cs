namespace ValneRel.Domain.Aggregate
{
    /// <summary>
    /// The size of a tattoo, from the smallest to a full back.
    /// </summary>
    public enum TattooSize
    {
        ACM,
        PP,
        P,
        PM,
        PG,
        M,
        G,
        BackPieceQuadrupleSize_8x9_20CM_First,
        BackPieceQuadrupleSize_6x7_20CM_First,
        BackPieceQuadrupleSize_8x9_20CM,
        BackPieceQuadrupleSize_6x7_20CM,
        BackCorpse,
        FullBack
    }
}
