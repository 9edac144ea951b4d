/*
 * Holds only the display name of an elf template.
 */
namespace Nordarix
{
    //仙蕴(精灵)模板
    public class ElfConfigInfo
    {
        public string Name;
    }
}
