/*
 * A singleton kept across scenes that loads textures, audio clips and stereo cubemap pairs from
 * Resources asynchronously and hands each result to a callback. Every request builds a
 * Batch_Loader of typed Object_Loaders, starts their LoadAsync calls and registers the batch in a
 * static list. Update polls that list each frame; once all of a batch's requests are done, it
 * stores the typed assets, invokes the callback and drops the batch. Only one viewpoint pair is
 * tracked, and a new viewpoint request unloads the previous pair first.
 */
using System.Collections.Generic;
using UnityEngine;

public class ResourceController : MonoBehaviour
{
    public delegate void Texture_Loaded_Delegate (Texture2D texture_2d);
    public delegate void Viewpoint_Loaded_Delegate(Cubemap left, Cubemap right);
    public delegate void Audio_Clip_Load_Delegate(AudioClip audio_clip);

    private abstract class Object_Loader_Base
    {
        protected ResourceRequest _resource_request;

        protected string _asset_path;

        protected Object_Loader_Base()
        {

        }

        public void start_loading()
        {
            // _asset_path must already be set, as the derived constructor does. loaded() needs
            // this call first, since _resource_request is null until then.
            _resource_request = Resources.LoadAsync(_asset_path);
        }

        public bool loaded()
        {
            return _resource_request.isDone;
        }

        public abstract void store_asset();
    }

    private class Object_Loader<T> : Object_Loader_Base where T : class
    {
        private T _asset;

        public Object_Loader(string asset_path)
            : base()
        {
            _asset_path = asset_path;
        }

        public override void store_asset()
        {
            // If the load failed or the asset's exact runtime type differs from T, including a
            // subclass of T, _asset stays null, and that null is what the callback receives.
            if (_resource_request.asset == null)
            {
                return;
            }

            if (typeof(T) != _resource_request.asset.GetType())
            {
                return;
            }

            try {
                _asset = (T)System.Convert.ChangeType(_resource_request.asset, typeof(T));
            }
            catch (System.Exception)
            {
                _asset = default(T);
            }

            Debug.Log("Generic type: " + typeof(T));
            Debug.Log("Asset type: " + _resource_request.asset.GetType());
        }

        public T get_asset()
        {
            return _asset;
        }
    }

    private class Batch_Loader
    {
        public delegate void All_Loaders_Finished_Delegate ();

        /// <summary>
        /// This static list is shared by every batch of every request. init must run before any
        /// load_all_objects or static_update call.
        /// </summary>
        private static List<Batch_Loader> _batch_loader_list;

        private Batch_Loader.All_Loaders_Finished_Delegate _all_loaders_finished_delegate;

        private List<Object_Loader_Base> _object_loader_base_list;

        public Batch_Loader ()
        {
            _object_loader_base_list = new List<Object_Loader_Base>();
        }

        public static void init ()
        {
            _batch_loader_list = new List<Batch_Loader>();
        }

        public static void static_update ()
        {
            for (int i = 0; i < _batch_loader_list.Count; i++)
            {
                if (!_batch_loader_list[i].are_all_objects_loaded())
                {
                    continue;
                }


                Batch_Loader batch_loader = _batch_loader_list[i];
                batch_loader.store_all_loaded_objects();

                // The callback runs before the batch is removed. A callback that starts a new load
                // appends to this same list, and the loop re-reads Count, so it checks that new
                // batch in the same pass.
                if (batch_loader._all_loaders_finished_delegate != null)
                {
                    batch_loader._all_loaders_finished_delegate();
                }


                _batch_loader_list.RemoveAt(i);
                // The batch at i is removed, so stepping i back revisits the entry that shifted
                // into its slot.
                i--;
            }
        }

        public void add_object_loader (Object_Loader_Base object_loader_base)
        {
            _object_loader_base_list.Add(object_loader_base);
        }

        public void load_all_objects (Batch_Loader.All_Loaders_Finished_Delegate all_loaders_finished_delegate)
        {
            // Loads start now, but batches are checked only in static_update, so the callback
            // never fires during this call.
            _all_loaders_finished_delegate = all_loaders_finished_delegate;

            foreach (Object_Loader_Base object_loader_base in _object_loader_base_list)
            {
                object_loader_base.start_loading();
            }

            _batch_loader_list.Add(this);
        }

        public void store_all_loaded_objects ()
        {
            foreach (Object_Loader_Base batch_loader in _object_loader_base_list)
            {
                batch_loader.store_asset();
            }
        }

        private bool are_all_objects_loaded ()
        {
            // An empty batch counts as loaded, so its callback fires on the next poll.
            foreach (Object_Loader_Base batch_loader in _object_loader_base_list)
            {
                if (!batch_loader.loaded())
                {
                    return false;
                }
            }

            Debug.Log("are_all_objects_loaded = true");

            return true;
        }
    }

    private class Viewpoint_Loader
    {
        private Batch_Loader _batch_loader;

        private Object_Loader<Cubemap> _left_cubemap;
        private Object_Loader<Cubemap> _right_cubemap;

        public Viewpoint_Loader (string left_cubemap_path, string right_cubemap_path)
        {
            _batch_loader = new Batch_Loader();

            _left_cubemap = new Object_Loader<Cubemap>(left_cubemap_path);
            _right_cubemap = new Object_Loader<Cubemap>(right_cubemap_path);

            _batch_loader.add_object_loader(_left_cubemap);
            _batch_loader.add_object_loader(_right_cubemap);
        }

        public void start_load (Batch_Loader.All_Loaders_Finished_Delegate all_loaders_finished_delegate)
        {
            _batch_loader.load_all_objects(all_loaders_finished_delegate);
        }

        public void unload_resources()
        {
            // Called when a newer viewpoint request replaces this pair, and from the completion
            // callback once a replaced pair has been handed on.
            Resources.UnloadAsset (_left_cubemap.get_asset());
            Resources.UnloadAsset (_right_cubemap.get_asset());
        }

        public Cubemap get_left ()
        {
            return _left_cubemap.get_asset();
        }

        public Cubemap get_right()
        {
            return _right_cubemap.get_asset();
        }
    }
    private Dictionary<string, AudioClip> _audio_clip_dictionary = new Dictionary<string, AudioClip>();
    /// <summary>
    /// Holds the most recently requested pair. The completion callback compares its own loader
    /// against this to tell whether it was replaced.
    /// </summary>
    private static Viewpoint_Loader _viewpoint_loader;

    void Update()
    {
        // Every pending batch is polled from here, so loads complete only while this component
        // updates.
        Batch_Loader.static_update();
    }

    public static ResourceController Instance
    {
        get
        {
            return _instance;
        }
    }

    private static ResourceController _instance = null;

    public void load_viewpoint_async (int index, Viewpoint_Loaded_Delegate viewpoint_loaded_delegate)
    {
        Debug.Log("load_viewpoint_async");
        if (_viewpoint_loader != null)
        {
            _viewpoint_loader.unload_resources();
        }

        // Index 3 gives "03", so the paths become Eyes/03_LEFT and Eyes/03_RIGHT. Indices of 100
        // or more keep all their digits.
        string index_string = index.ToString("00");

        string left_cubemap_path = "Eyes/" + index_string + "_LEFT";
        string right_cubemap_path = "Eyes/" + index_string + "_RIGHT";

        _viewpoint_loader = new Viewpoint_Loader(left_cubemap_path, right_cubemap_path);
        // The callback captures this local copy, not the field, so it keeps its own loader even
        // after _viewpoint_loader moves on.
        Viewpoint_Loader viewpoint_loader = _viewpoint_loader;

        // A pair that a later request replaced while it loaded is released once handed on.
        _viewpoint_loader.start_load (delegate() {
            viewpoint_loaded_delegate.Invoke(viewpoint_loader.get_left (), viewpoint_loader.get_right ());
            if (viewpoint_loader != _viewpoint_loader)
            {
                viewpoint_loader.unload_resources();
            }
        });
    }

    public void load_texture_async (string path, Texture_Loaded_Delegate texture_loaded_delegate)
    {
        Batch_Loader batch_loader = new Batch_Loader();
        Object_Loader<Texture2D> texture_loader = new Object_Loader<Texture2D>(path);
        batch_loader.add_object_loader(texture_loader);

        batch_loader.load_all_objects (delegate() {
            // The callback receives null if the asset is missing or is not exactly a Texture2D.
            texture_loaded_delegate.Invoke(texture_loader.get_asset());
        });
    }

    public void load_audio_clip_async (string path, Audio_Clip_Load_Delegate audio_clip_load_delegate)
    {
        Batch_Loader batch_loader = new Batch_Loader();
        Object_Loader<AudioClip> audio_clip_loader = new Object_Loader<AudioClip>(path);
        batch_loader.add_object_loader(audio_clip_loader);

        batch_loader.load_all_objects (delegate() {
            audio_clip_load_delegate.Invoke(audio_clip_loader.get_asset());
        });
    }

    void Awake()
    {
        // A second controller, for example one in a newly loaded scene, destroys its own
        // GameObject, so the first one stays the instance across scene changes.
        if (_instance != null && _instance != this)
        {
            Destroy(gameObject);
        }
        else
        {
            // Only the kept instance starts the batch list, so a duplicate drops no pending load.
            Batch_Loader.init();
            DontDestroyOnLoad(gameObject);
            _instance = this;
        }
    }
}
