/*
 * Holds references to the component objects of one character, such as health, movement, skills and
 * pets.
 */
using Nordarix;

//角色身上挂载的各个功能组件
public class Components
{
    public AImgr aiMgr;
    public AttributeInfo attr;
    public EquipModelMgr equipModelMgr;
    public Health health;
    public Locomotor locomotor;
    public Magic magic;
    public BaseController master;
    public Mount mount;
    public PetsManager petMgr;
    public SkillMgr skillmgr;
}
