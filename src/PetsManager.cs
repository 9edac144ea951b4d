/*
 * Keeps at most one elf and one baobao pet. Spawning either kind first removes the previous one of
 * that kind, then creates a new GameObject with an ElfController and has it spawn with the given
 * master and model id. Removal and show/hide act on whichever of the two exist.
 */
using UnityEngine;

//跟随主人的仙蕴(精灵)与宝宝
public class PetsManager
{
    private BaseController inst;
    public ElfController elfcontroller;
    public ElfController baobaocontroller;
    public int currentElfModelId;
    public int currentBaobaoModelId;

    public PetsManager(BaseController es)
    {
        inst = es;
    }

    public void SpawnElf(BaseController master, int modelId)
    {
        ForceRemovePets(true, false);
        currentElfModelId = modelId;
        // Named "elf_" followed by the master's IID.
        elfcontroller = CreatePet("elf_" + master.IID);
        elfcontroller.SpawnElf(ObjectType.Elf, master, modelId, ElfController.ElfType.Elf);
    }

    public void SpawnBB(BaseController master, int modelId)
    {
        ForceRemovePets(false, true);
        currentBaobaoModelId = modelId;
        baobaocontroller = CreatePet("baobao_" + master.IID);
        baobaocontroller.SpawnElf(ObjectType.Baobao, master, modelId, ElfController.ElfType.BaoBao);
    }

    private ElfController CreatePet(string name)
    {
        GameObject go = new GameObject(name);
        // Without a pet parent the object stays at the scene root.
        if (PlayerManager.Instance != null && PlayerManager.Instance.petParent != null)
        {
            go.transform.parent = PlayerManager.Instance.petParent.transform;
        }
        return go.AddComponent<ElfController>();
    }

    public void ForceRemovePets(bool elf, bool baobao)
    {
        if (elf)
        {
            RemovePet(elfcontroller);
            elfcontroller = null;
            // The model id is reset to 0 together with the controller.
            currentElfModelId = 0;
        }
        if (baobao)
        {
            RemovePet(baobaocontroller);
            baobaocontroller = null;
            currentBaobaoModelId = 0;
        }
    }

    private void RemovePet(ElfController pet)
    {
        if (pet == null)
        {
            return;
        }
        // A pet whose components are initialised leaves through OnLeave; one that is not is marked
        // isDestroy and its GameObject is destroyed directly.
        if (pet.IsCompInitialed_get)
        {
            pet.OnLeave();
        }
        else
        {
            pet.isDestroy = true;
            Object.Destroy(pet.gameObject);
        }
    }

    public void HideShowPets(bool isShow)
    {
        if (elfcontroller != null)
        {
            elfcontroller.ShowHide(isShow);
        }
        if (baobaocontroller != null)
        {
            baobaocontroller.ShowHide(isShow);
        }
    }

    public void Destroy()
    {
        ForceRemovePets(true, true);
        inst = null;
    }
}
