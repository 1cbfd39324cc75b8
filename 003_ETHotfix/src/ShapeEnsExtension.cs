/*
 * Raises a shape's star by level and records the new star with SetMaxRecord. AssignBalance runs
 * before the star changes; a negative level lowers the star.
 */
using ETModel;
using Google.Protobuf.Collections;

namespace ETHotfix
{
    public static class ShapeEnsExtension
    {
        public static void AddStar(this ShapeEns self, int level = 1)
        {
            ThemeComponentSystem.AssignBalance(SingleComponent<ThemeComponent>.Instance, self.Domain, self.ClassId);

            self.Star += level;

            self.Domain.SetMaxRecord(1051, self.Star);
        }
    }
}
