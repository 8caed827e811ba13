public enum ReferenceKind
{
    Information,
    Consult,
}

