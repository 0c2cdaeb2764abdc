namespace com.game.data
{
    /// <summary>
    /// A trump (pet) row (table SysTrumpVo). control is true for a pet that fights beside the
    /// player; title is its element; model, trump_res, model_radio and show_angle place its model.
    /// </summary>
    public class SysTrumpVo
    {
        public int id;
        public string name;
        public string desc;
        public string type_desc;
        public int icon;
        public int title;
        public bool control;
        public int model;
        public int trump_res;
        public float model_radio;
        public float show_angle;
        /// <summary>The pet's normal skills, by slot: "[id1,id2,id3]" (TrumpLogic.CreateTrumpNormalSkillList).</summary>
        public string normal_skill;
        /// <summary>The item id of the pet's soul stone (what raising its star costs).</summary>
        public int soul_id;
    }
}
