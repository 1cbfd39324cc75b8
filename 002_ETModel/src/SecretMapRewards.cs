namespace ETModel
{
    /// <summary>
    /// The type RecRewards counts a secret map reward under: 2 is an encounter (eNum), as the
    /// assign and game point commands pass it, and 3 a box (box); 0 counts nothing. Fight as 0,
    /// Resource as 3 and Archieve as 4 (counted as nothing) are fixed by no file.
    /// </summary>
    public enum SecretMapRewards
    {
        Fight = 0,
        Assign = 2,
        Resource = 3,
        Archieve = 4,
    }
}
