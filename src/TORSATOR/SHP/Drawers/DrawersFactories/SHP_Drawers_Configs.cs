/*
 * Reads settings by code from a config set, returning Config.NullConfig instead of null when the
 * code has no entries.
 */
namespace TORSATOR.SHP.Drawers.DrawersFactories
{
    public class SHP_Drawers_Configs
    {
        private Library.Configs cfgs;

        public SHP_Drawers_Configs(Library.Configs cfgs)
        {
            this.cfgs = cfgs;
        }

        /// <summary>
        /// When several configs share a code, only the first is used.
        /// </summary>
        public Library.Config Get(string code)
        {
            var cfg = cfgs.Get(code);
            if (cfg == null) return Library.Config.NullConfig;
            if (cfg.Count == 0) return Library.Config.NullConfig;
            return cfg[0];
        }

        public string AsString(string code, string parameter)
        {
            var cfg = Get(code);
            return cfg.AsString(parameter);
        }

        /// <summary>
        /// True only when the parameter's text is exactly "+".
        /// </summary>
        public bool IsSet(string code, string parameter)
        {
            var cn = AsString(code, parameter);
            return string.Compare(cn, "+") == 0;
        }
    }
}
