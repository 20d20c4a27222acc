-- contents.db: the curriculum (grade > subject > unit > objective), the content files under an
-- objective, and the question types. Starts with an empty curriculum.
-- Column order follows QAController's positional INSERTs (INSERT INTO t VALUES (NULL, ...)).
PRAGMA foreign_keys = OFF;
BEGIN TRANSACTION;

CREATE TABLE grade (
	id INTEGER PRIMARY KEY AUTOINCREMENT,
	grade TEXT,
	sort INTEGER,
	revision INTEGER
);

CREATE TABLE subject (
	id INTEGER PRIMARY KEY AUTOINCREMENT,
	gid INTEGER,
	subject TEXT,
	sort INTEGER,
	revision INTEGER
);

CREATE TABLE unit (
	id INTEGER PRIMARY KEY AUTOINCREMENT,
	sid INTEGER,
	unit TEXT,
	sort INTEGER,
	revision INTEGER
);

CREATE TABLE objective (
	id INTEGER PRIMARY KEY AUTOINCREMENT,
	uid INTEGER,
	objective TEXT,
	sort INTEGER,
	revision INTEGER
);

-- isshared holds the text 'true' (SaveContents, EditContents).
CREATE TABLE contents (
	id INTEGER PRIMARY KEY AUTOINCREMENT,
	objid INTEGER,
	name TEXT,
	isshared TEXT,
	ownerid INTEGER,
	sort INTEGER,
	revision INTEGER
);

-- The same rows as in qa.db. The row order is the tab order in the question editor (template[i]).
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

-- QAController.GetProfile / GetContentsFromProfileId (SELECT *, by id and by pid).
CREATE TABLE profile (
	id INTEGER PRIMARY KEY AUTOINCREMENT,
	name TEXT
);

CREATE TABLE profile_contents (
	id INTEGER PRIMARY KEY AUTOINCREMENT,
	pid INTEGER,
	cid INTEGER
);

COMMIT;
