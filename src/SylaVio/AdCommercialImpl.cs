/*
 * Keeps one ad handler per string type and forwards Init, Show, isLoaded and canShowCommercial to
 * the handler under that type, "default" unless given. Every call on a type with no handler throws
 * System.Exception, and adding a second handler for the same type throws too.
 */
using UnityEngine;
using System.Collections.Generic;

namespace SylaVio {
	public class AdCommercialImpl : AdCommercial {
		Dictionary<string, AdCommercialHandler> handlers;

		public AdCommercialImpl()
		{
			handlers = new Dictionary<string, AdCommercialHandler>();
		}

		public void AddHandler(string cType, AdCommercialHandler handler)
		{
			if (handlers.ContainsKey(cType))
				throw new System.Exception("This type of handler it's already added.");
			handlers.Add (cType, handler);
		}

        public void RemoveHandler(string cType, AdCommercialHandler handler)
		{
			if (!handlers.ContainsKey(cType))
				throw new System.Exception("Can't remove handler. Handler do not exist.");
			// Removal goes by type alone; the handler argument is not compared.
			handlers.Remove (cType);
		}

		public void Init()
		{
			foreach (KeyValuePair<string, AdCommercialHandler> handler in handlers) {			
                // Handlers initialise in dictionary enumeration order.
                handler.Value.Init();
			}
		}

		public void Show(string cType = "default", float threshold = 0)
		{
			if (!handlers.ContainsKey(cType))
				throw new System.Exception("Can't call method Show. Handler do not exist.");
			// threshold is not passed on; throttling is left to the handler's canShow.
			handlers[cType].Show();
		}

		public bool isLoaded(string cType = "default")
		{
			if (!handlers.ContainsKey(cType))
				throw new System.Exception("Can't call method isLoaded. Handler do not exist.");
			return handlers[cType].isLoaded();
		}

		public bool canShowCommercial(string cType = "default")
		{
			if (!handlers.ContainsKey(cType))
				throw new System.Exception("Can't call method isLoaded. Handler do not exist.");
			return handlers[cType].canShow();
		}
	}
}
