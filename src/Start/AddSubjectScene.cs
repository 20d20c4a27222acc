namespace Start
{
    public static class AddSubjectScene
    {
        public static void Build()
        {
            Shared.Build();
        }
    }
}
