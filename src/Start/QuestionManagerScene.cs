namespace Start
{
    public static class QuestionManagerScene
    {
        public static void Build()
        {
            Shared.Build();
        }
    }
}
