namespace ETModel
{
    /// <summary>
    /// The type RecRewards counts a secret map reward under: 2 is an encounter (eNum), as the
    /// assign and game point commands pass it, and 3 a box (box); 0 counts nothing. Fight as 0
    /// and Resource as 3 are fixed by no file; a box of the chapter's progress (Archieve) passes
    /// its type as the progress it adds, so it is 0 and adds none.
    /// </summary>
    public enum SecretMapRewards
    {
        Fight = 0,
        Assign = 2,
        Resource = 3,
        Archieve = 0,
    }
}
