/*
 * Gives the game one shared instance each of the item holder factory, item base pool, JSON message
 * factory, resource producer template pool and animal template pool, all through static
 * properties. Each getter creates its object on the first read and returns that same object on
 * every later read, so callers never construct these themselves. The two template pools also get
 * Init called once, right after creation, so every reader receives a pool that has already been
 * initialized. The class derives from MonoBehaviour, but all of its state is in static fields and
 * none of it needs a scene object.
 */
using Controllers;
using Controllers.World;
using UnityEngine;
using WorkWithFiles;
using RestSharp;
using Models.Items;
using Models.Interactive;
using Models;
using UI;
using Controllers.World.Base;

namespace Models
{
    public class FactoryManager : MonoBehaviour
    {
        /// <summary>
        /// Null until ItemHolderFactory is first read. Being static, it is shared by every caller.
        /// </summary>
        private static ItemHolderFactory _itemHolderFactory;

        public static ItemHolderFactory ItemHolderFactory
        {
            get
            {
                if (_itemHolderFactory == null)
                {
                    _itemHolderFactory = new ItemHolderFactory();
                }
                return _itemHolderFactory;
            }
        }
        
        private static ItemBasePool _itemBasePool;

        public static ItemBasePool ItemBasePool
        {
            get
            {
                if (_itemBasePool == null)
                {
                    _itemBasePool = new ItemBasePool ();
                }
                return _itemBasePool;
            }
        }

        private static JsonMessageFactory _jsonMessageFactory;
        
        public static JsonMessageFactory JsonMessageFactory
        {
            get
            {
                if (_jsonMessageFactory == null)
                {
                    _jsonMessageFactory = new JsonMessageFactory();
                }
                return _jsonMessageFactory;
            }
        }

        private static ResourceProducerTemplatesPool _resourceProducerTemplatesPool;

        public static ResourceProducerTemplatesPool ResourceProducerTemplatesPool
        {
            get
            {
                if (_resourceProducerTemplatesPool == null)
                {
                    _resourceProducerTemplatesPool = new ResourceProducerTemplatesPool();
                    // Init runs only on the call that creates the pool. Later reads skip this
                    // branch and return the pool that is already initialized.
                    _resourceProducerTemplatesPool.Init();
                }
                return _resourceProducerTemplatesPool;
            }
        }

        private static AnimalTemplatesPool _animalTemplatesPool;

        public static AnimalTemplatesPool AnimalTemplatesPool
        {
            get
            {
                if (_animalTemplatesPool == null)
                {
                    _animalTemplatesPool = new AnimalTemplatesPool();
                    // As with the resource producer pool, Init runs once, at creation.
                    _animalTemplatesPool.Init();
                }
                return _animalTemplatesPool;
            }
        }
    }
}
