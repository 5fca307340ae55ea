/*
 * Extends the bundle manager so that asset bundles are always used. Init loads the bundle
 * configuration and sets up audio. It thins out the base per-frame and fixed-step work. When the
 * configuration finishes loading, it warms up a shader variant collection and indexes that
 * bundle's shaders by name. Awake must run before Init, because the flag it sets decides whether
 * configuration loads.
 */
using UnityEngine;
using AB;

public class ABMgrImpl : AB.ABMgr
{
   private float lastProcessTime;
   public ABMgrImpl()
   {
   }
   public static new ABMgrImpl Instance
   {
       get
       {
           // The cast throws if the shared base instance is some other ABMgr subclass.
           return (ABMgrImpl)AB.ABMgr.Instance;
       }
   }
   protected override void Awake()
   {
       base.Awake();
       this.isUseAssetBundle = true;
   }
   public override void Init()
   {
       if (this.isUseAssetBundle)
           AB.ABConfiguration.Load();
       Framework.Singleton<AudioMgr>.Instance.InitAudioSource();
   }
   protected override void Update()
   {
       // Base Update is skipped on frames 6, 12, 18 and so on, so it runs on five of every six
       // frames.
       if (Time.frameCount % 6 == 0)
       {
           return;
       }
       base.Update();
   }
   protected override void FixedUpdate()
   {
       // lastProcessTime starts at zero, so base FixedUpdate first runs once five real seconds
       // have passed since startup, and after that at most once per five seconds.
       if (Time.realtimeSinceStartup - lastProcessTime < 5)
           return;

       lastProcessTime = Time.realtimeSinceStartup;
       base.FixedUpdate();
   }
   public override void AddAsyncList(string assetName)
   {
   }
   public override void RemoveAsyncList(string assetName)
   {
   }
   public override T LoadAssetInEditor<T>(string assetName)
   {
       return null;
   }
   ShaderVariantCollection m_shaderVariant;
   public override void OnLoadConfigComplete()
   {
       if (false == this.isUseAssetBundle)
       {
           return;
       }
       //预热shader
       try
       {
           var assetPath = "assets/bundle/shaders/ShaderVariants.shaderVariants";
           var asset = AB.ABMgr.Instance.LoadImme(enResTag.res, enResType.Library, assetPath);
           asset.Retain("shaderlib");
           m_shaderVariant = asset.resObject as ShaderVariantCollection;
           m_shaderVariant.WarmUp();

           // If loading or WarmUp throws first, the catch skips this clear, and shaders keeps its
           // earlier contents.
           this.shaders.Clear();
           var configItem = AB.ABConfiguration.Instance.GetConfigItemByAssetName(assetPath.JavaHashCodeIgnoreCase());
           var ab = CBundle.Get(configItem);
           var arr = ab.assetbundle.LoadAllAssets<Shader>();
           // A later shader of the same name replaces the earlier one.
           for (int i = 0; i < arr.Length; i++)
               shaders[arr[i].name] = arr[i];
       }
       catch (System.Exception e)
       {
           Debug.LogException(e);
       }

   }
}
