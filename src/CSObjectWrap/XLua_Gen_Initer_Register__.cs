/*
 * Registers one initializer with XLua.LuaEnv that hands the translator a wrapper-registration
 * method for each of nine types, so each binding is built on first use rather than eagerly.
 */
using System.Collections.Generic;
using XLua;

namespace CSObjectWrap
{    
    public class XLua_Gen_Initer_Register__
    {
		/// <summary>
		/// A static constructor runs once, on first use of this class, so the initializer is added
		/// only after something touches the class.
		/// </summary>
		static XLua_Gen_Initer_Register__()
		{
		    XLua.LuaEnv.AddIniter((luaenv, translator) => 
		    {
			    // Each call pairs a type with its generated __Register method.
			    translator.DelayWrapLoader(typeof(UnityEngine.GameObject), UnityEngineGameObjectWrap.__Register);
			    // Only the closed type Dictionary<string, int> gets this wrapper; other key or
			    // value types are not covered here.
			    translator.DelayWrapLoader(typeof(System.Collections.Generic.Dictionary<string, int>), SystemCollectionsGenericDictionary_2SystemStringSystemInt32Wrap.__Register);
			    translator.DelayWrapLoader(typeof(UnityEngine.Debug), UnityEngineDebugWrap.__Register);
			    translator.DelayWrapLoader(typeof(UIDrawCall), UIDrawCallWrap.__Register);
			    translator.DelayWrapLoader(typeof(UIInput), UIInputWrap.__Register);
			    translator.DelayWrapLoader(typeof(UIWidget), UIWidgetWrap.__Register);
			    translator.DelayWrapLoader(typeof(MediaPlayerCtrl), MediaPlayerCtrlWrap.__Register);
			    translator.DelayWrapLoader(typeof(ForgePanel), ForgePanelWrap.__Register);
			    translator.DelayWrapLoader(typeof(ComposePanel), ComposePanelWrap.__Register);
		    });
		}		
    }
}
