-- qa.db: the empty template copied to contents/<cid>/qa.db for each content.
-- Column order follows QAController.SaveQuestion / SaveChoice / SaveFile (positional INSERTs).
-- Ids are plain INTEGER PRIMARY KEY (rowid): a save deletes every question, choice and files row
-- and writes them again, and the media folders (contents/<cid>/<qid>/...) expect the ids to start
-- again from 1 so that unchanged media keep their place.
PRAGMA foreign_keys = OFF;
BEGIN TRANSACTION;

CREATE TABLE question (
	id INTEGER PRIMARY KEY,
	qfid INTEGER,
	cid INTEGER,
	question TEXT,
	sort INTEGER,
	imgid INTEGER,
	soundid INTEGER,
	revision INTEGER,
	score INTEGER,
	description TEXT,
	status INTEGER
);

CREATE TABLE choice (
	id INTEGER PRIMARY KEY,
	qid INTEGER,
	choice TEXT,
	imgid INTEGER,
	soundid INTEGER,
	revision INTEGER,
	answer1 TEXT,
	answer2 TEXT,
	answer3 TEXT,
	answer4 TEXT,
	score INTEGER,
	description TEXT
);

-- filetype is 'image' or 'sound'; filename is the file's name in its question/choice folder.
CREATE TABLE files (
	id INTEGER PRIMARY KEY,
	filetype TEXT,
	filename TEXT,
	revision INTEGER
);

-- The same rows as in contents.db (CountQuestionByContent joins it here by format).
CREATE TABLE question_format (
	id INTEGER PRIMARY KEY,
	name TEXT,
	format TEXT
);

INSERT INTO question_format (id, name, format) VALUES (1, 'Multiple Choices', 'multiple_choices');
INSERT INTO question_format (id, name, format) VALUES (2, 'Digit', 'digit');
INSERT INTO question_format (id, name, format) VALUES (3, 'True or False', 'true_or_false');
INSERT INTO question_format (id, name, format) VALUES (4, 'Short Answer', 'short_answer');
INSERT INTO question_format (id, name, format) VALUES (5, 'Math', 'math');
INSERT INTO question_format (id, name, format) VALUES (6, 'Essay', 'essay');
INSERT INTO question_format (id, name, format) VALUES (7, 'Blank', 'blank');
INSERT INTO question_format (id, name, format) VALUES (8, 'Matching', 'matching');

COMMIT;
