//武器耐久信息(出现时表示装备带有 bcnt/kcnt/brk 数据)
public class Wh
{
}
