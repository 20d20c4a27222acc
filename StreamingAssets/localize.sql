-- localize.db: the words the labels and the code read from PlayerPrefs.
-- LocalizeController copies, for the selected language (PlayerPrefs localSelected, default 36 =
-- Thai), each vocab.param to PlayerPrefs as the matchVocab.text of that language.
-- language rows are listed in id order: they become localName1.., localId1.. for ListLanguage.
PRAGMA foreign_keys = OFF;
BEGIN TRANSACTION;

CREATE TABLE language (
	id INTEGER PRIMARY KEY,
	name TEXT
);

CREATE TABLE vocab (
	id INTEGER PRIMARY KEY,
	param TEXT
);

CREATE TABLE matchVocab (
	id INTEGER PRIMARY KEY,
	vid INTEGER,
	langid INTEGER,
	text TEXT
);

INSERT INTO language (id, name) VALUES (1, 'English');
INSERT INTO language (id, name) VALUES (36, 'Thai');

-- vocab keys
INSERT INTO vocab (id, param) VALUES (1, 'CCC_SETTING');
INSERT INTO vocab (id, param) VALUES (2, 'CCC_EXIT');
INSERT INTO vocab (id, param) VALUES (3, 'CCC_ADDCONTENT');
INSERT INTO vocab (id, param) VALUES (4, 'CCC_CHK_CONNECTION');
INSERT INTO vocab (id, param) VALUES (5, 'CCC_CHOOSE');
INSERT INTO vocab (id, param) VALUES (6, 'CCC_Choose a sound file');
INSERT INTO vocab (id, param) VALUES (7, 'CCC_Choose an Image file');
INSERT INTO vocab (id, param) VALUES (8, 'CCC_LICENSE_EXP');
INSERT INTO vocab (id, param) VALUES (9, 'CCC_MARKALL');
INSERT INTO vocab (id, param) VALUES (10, 'CCC_UNMARKALL');
INSERT INTO vocab (id, param) VALUES (11, 'CCC_PLEASE_ENTER_USER');
INSERT INTO vocab (id, param) VALUES (12, 'CCC_PLEASE_SPEC');
INSERT INTO vocab (id, param) VALUES (13, 'CCC_USER_ALREADY');
INSERT INTO vocab (id, param) VALUES (14, 'CCC_WRONG_USER_PASS');
INSERT INTO vocab (id, param) VALUES (15, 'CCC_SIGNIN');
INSERT INTO vocab (id, param) VALUES (16, 'CCC_LOGOUT');
INSERT INTO vocab (id, param) VALUES (17, 'LOGIN_COMPLETE');
INSERT INTO vocab (id, param) VALUES (18, 'LOGIN_FAIL');
INSERT INTO vocab (id, param) VALUES (19, 'LOGOUT');
INSERT INTO vocab (id, param) VALUES (20, 'CCC_GRADE');
INSERT INTO vocab (id, param) VALUES (21, 'CCC_SUBJECT');
INSERT INTO vocab (id, param) VALUES (22, 'CCC_UNIT');
INSERT INTO vocab (id, param) VALUES (23, 'CCC_OBJECTIVE');
INSERT INTO vocab (id, param) VALUES (24, 'CCC_FILE');
INSERT INTO vocab (id, param) VALUES (25, 'CCC_ADD');
INSERT INTO vocab (id, param) VALUES (26, 'CCC_EDIT');
INSERT INTO vocab (id, param) VALUES (27, 'CCC_SAVE');
INSERT INTO vocab (id, param) VALUES (28, 'CCC_DELETE');
INSERT INTO vocab (id, param) VALUES (29, 'CCC_CREATE');
INSERT INTO vocab (id, param) VALUES (30, 'CCC_CANCEL');
INSERT INTO vocab (id, param) VALUES (31, 'CCC_BACK');
INSERT INTO vocab (id, param) VALUES (32, 'CCC_EXPORT');
INSERT INTO vocab (id, param) VALUES (33, 'CCC_IMPORT');
INSERT INTO vocab (id, param) VALUES (34, 'CCC_DOWNLOAD');
INSERT INTO vocab (id, param) VALUES (35, 'CCC_UPLOAD');
INSERT INTO vocab (id, param) VALUES (36, 'CCC_CLOSE');
INSERT INTO vocab (id, param) VALUES (37, 'CCC_SUBMIT');
INSERT INTO vocab (id, param) VALUES (38, 'CCC_DEFAULT');
INSERT INTO vocab (id, param) VALUES (39, 'CCC_BROWSE');
INSERT INTO vocab (id, param) VALUES (40, 'CCC_LOGIN');
INSERT INTO vocab (id, param) VALUES (41, 'CCC_OFFLINE');
INSERT INTO vocab (id, param) VALUES (42, 'CCC_OFFLINE_MODE');
INSERT INTO vocab (id, param) VALUES (43, 'CCC_USERNAME');
INSERT INTO vocab (id, param) VALUES (44, 'CCC_PASSWORD');
INSERT INTO vocab (id, param) VALUES (45, 'CCC_REMEMBER');
INSERT INTO vocab (id, param) VALUES (46, 'CCC_LANGUAGE');
INSERT INTO vocab (id, param) VALUES (47, 'CCC_IMAGE_PATH');
INSERT INTO vocab (id, param) VALUES (48, 'CCC_SOUND_PATH');
INSERT INTO vocab (id, param) VALUES (49, 'CCC_IMPORT_PATH');
INSERT INTO vocab (id, param) VALUES (50, 'CCC_EXPORT_PATH');
INSERT INTO vocab (id, param) VALUES (51, 'CCC_WEB_ACCOUNT');
INSERT INTO vocab (id, param) VALUES (52, 'CCC_COURSEWARE');
INSERT INTO vocab (id, param) VALUES (53, 'CCC_MODULE');
INSERT INTO vocab (id, param) VALUES (54, 'CCC_PLEASE_SIGNIN');
INSERT INTO vocab (id, param) VALUES (55, 'CCC_SAVE_COMPLETE');
INSERT INTO vocab (id, param) VALUES (56, 'CCC_EXPORT_COMPLETE');
INSERT INTO vocab (id, param) VALUES (57, 'CCC_UPLOAD_COMPLETE');
INSERT INTO vocab (id, param) VALUES (58, 'CCC_DOWNLOAD_COMPLETE');
INSERT INTO vocab (id, param) VALUES (59, 'CCC_QUESTION');
INSERT INTO vocab (id, param) VALUES (60, 'CCC_ANSWER');
INSERT INTO vocab (id, param) VALUES (61, 'CCC_DESCRIPTION');
INSERT INTO vocab (id, param) VALUES (62, 'CCC_SCORE');
INSERT INTO vocab (id, param) VALUES (63, 'CCC_STATUS');
INSERT INTO vocab (id, param) VALUES (64, 'CCC_TRUE');
INSERT INTO vocab (id, param) VALUES (65, 'CCC_FALSE');
INSERT INTO vocab (id, param) VALUES (66, 'CCC_CAPTURE');

-- English (langid 1)
INSERT INTO matchVocab (id, vid, langid, text) VALUES (1, 1, 1, 'Setting');
INSERT INTO matchVocab (id, vid, langid, text) VALUES (2, 2, 1, 'Exit');
INSERT INTO matchVocab (id, vid, langid, text) VALUES (3, 3, 1, 'Add Content');
INSERT INTO matchVocab (id, vid, langid, text) VALUES (4, 4, 1, 'Please check your internet connection');
INSERT INTO matchVocab (id, vid, langid, text) VALUES (5, 5, 1, 'Choose');
INSERT INTO matchVocab (id, vid, langid, text) VALUES (6, 6, 1, 'Choose a sound file');
INSERT INTO matchVocab (id, vid, langid, text) VALUES (7, 7, 1, 'Choose an image file');
INSERT INTO matchVocab (id, vid, langid, text) VALUES (8, 8, 1, 'Your licence has expired');
INSERT INTO matchVocab (id, vid, langid, text) VALUES (9, 9, 1, 'Mark All');
INSERT INTO matchVocab (id, vid, langid, text) VALUES (10, 10, 1, 'Unmark All');
INSERT INTO matchVocab (id, vid, langid, text) VALUES (11, 11, 1, 'Please enter your username and password');
INSERT INTO matchVocab (id, vid, langid, text) VALUES (12, 12, 1, 'Please select');
INSERT INTO matchVocab (id, vid, langid, text) VALUES (13, 13, 1, 'This user is already signed in on another device');
INSERT INTO matchVocab (id, vid, langid, text) VALUES (14, 14, 1, 'Wrong username or password');
INSERT INTO matchVocab (id, vid, langid, text) VALUES (15, 15, 1, 'Sign in');
INSERT INTO matchVocab (id, vid, langid, text) VALUES (16, 16, 1, 'Sign out');
INSERT INTO matchVocab (id, vid, langid, text) VALUES (17, 17, 1, 'Signed in');
INSERT INTO matchVocab (id, vid, langid, text) VALUES (18, 18, 1, 'Sign in failed');
INSERT INTO matchVocab (id, vid, langid, text) VALUES (19, 19, 1, 'Signed out');
INSERT INTO matchVocab (id, vid, langid, text) VALUES (20, 20, 1, 'Grade');
INSERT INTO matchVocab (id, vid, langid, text) VALUES (21, 21, 1, 'Subject');
INSERT INTO matchVocab (id, vid, langid, text) VALUES (22, 22, 1, 'Unit');
INSERT INTO matchVocab (id, vid, langid, text) VALUES (23, 23, 1, 'Objective');
INSERT INTO matchVocab (id, vid, langid, text) VALUES (24, 24, 1, 'File');
INSERT INTO matchVocab (id, vid, langid, text) VALUES (25, 25, 1, 'Add');
INSERT INTO matchVocab (id, vid, langid, text) VALUES (26, 26, 1, 'Edit');
INSERT INTO matchVocab (id, vid, langid, text) VALUES (27, 27, 1, 'Save');
INSERT INTO matchVocab (id, vid, langid, text) VALUES (28, 28, 1, 'Delete');
INSERT INTO matchVocab (id, vid, langid, text) VALUES (29, 29, 1, 'Create');
INSERT INTO matchVocab (id, vid, langid, text) VALUES (30, 30, 1, 'Cancel');
INSERT INTO matchVocab (id, vid, langid, text) VALUES (31, 31, 1, 'Back');
INSERT INTO matchVocab (id, vid, langid, text) VALUES (32, 32, 1, 'Export');
INSERT INTO matchVocab (id, vid, langid, text) VALUES (33, 33, 1, 'Import');
INSERT INTO matchVocab (id, vid, langid, text) VALUES (34, 34, 1, 'Download');
INSERT INTO matchVocab (id, vid, langid, text) VALUES (35, 35, 1, 'Upload');
INSERT INTO matchVocab (id, vid, langid, text) VALUES (36, 36, 1, 'Close');
INSERT INTO matchVocab (id, vid, langid, text) VALUES (37, 37, 1, 'Submit');
INSERT INTO matchVocab (id, vid, langid, text) VALUES (38, 38, 1, 'Default');
INSERT INTO matchVocab (id, vid, langid, text) VALUES (39, 39, 1, 'Browse');
INSERT INTO matchVocab (id, vid, langid, text) VALUES (40, 40, 1, 'Login');
INSERT INTO matchVocab (id, vid, langid, text) VALUES (41, 41, 1, 'Offline');
INSERT INTO matchVocab (id, vid, langid, text) VALUES (42, 42, 1, 'Offline mode');
INSERT INTO matchVocab (id, vid, langid, text) VALUES (43, 43, 1, 'Username');
INSERT INTO matchVocab (id, vid, langid, text) VALUES (44, 44, 1, 'Password');
INSERT INTO matchVocab (id, vid, langid, text) VALUES (45, 45, 1, 'Remember me');
INSERT INTO matchVocab (id, vid, langid, text) VALUES (46, 46, 1, 'Language');
INSERT INTO matchVocab (id, vid, langid, text) VALUES (47, 47, 1, 'Image folder');
INSERT INTO matchVocab (id, vid, langid, text) VALUES (48, 48, 1, 'Sound folder');
INSERT INTO matchVocab (id, vid, langid, text) VALUES (49, 49, 1, 'Import folder');
INSERT INTO matchVocab (id, vid, langid, text) VALUES (50, 50, 1, 'Export folder');
INSERT INTO matchVocab (id, vid, langid, text) VALUES (51, 51, 1, 'Web account');
INSERT INTO matchVocab (id, vid, langid, text) VALUES (52, 52, 1, 'Courseware');
INSERT INTO matchVocab (id, vid, langid, text) VALUES (53, 53, 1, 'Module');
INSERT INTO matchVocab (id, vid, langid, text) VALUES (54, 54, 1, 'Please sign in from Setting first');
INSERT INTO matchVocab (id, vid, langid, text) VALUES (55, 55, 1, 'Saved');
INSERT INTO matchVocab (id, vid, langid, text) VALUES (56, 56, 1, 'Export complete');
INSERT INTO matchVocab (id, vid, langid, text) VALUES (57, 57, 1, 'Upload complete');
INSERT INTO matchVocab (id, vid, langid, text) VALUES (58, 58, 1, 'Download complete');
INSERT INTO matchVocab (id, vid, langid, text) VALUES (59, 59, 1, 'Question');
INSERT INTO matchVocab (id, vid, langid, text) VALUES (60, 60, 1, 'Answer');
INSERT INTO matchVocab (id, vid, langid, text) VALUES (61, 61, 1, 'Description');
INSERT INTO matchVocab (id, vid, langid, text) VALUES (62, 62, 1, 'Score');
INSERT INTO matchVocab (id, vid, langid, text) VALUES (63, 63, 1, 'Status');
INSERT INTO matchVocab (id, vid, langid, text) VALUES (64, 64, 1, 'True');
INSERT INTO matchVocab (id, vid, langid, text) VALUES (65, 65, 1, 'False');
INSERT INTO matchVocab (id, vid, langid, text) VALUES (66, 66, 1, 'Capture');

-- Thai (langid 36)
INSERT INTO matchVocab (id, vid, langid, text) VALUES (67, 1, 36, 'ตั้งค่า');
INSERT INTO matchVocab (id, vid, langid, text) VALUES (68, 2, 36, 'ออก');
INSERT INTO matchVocab (id, vid, langid, text) VALUES (69, 3, 36, 'เพิ่มเนื้อหา');
INSERT INTO matchVocab (id, vid, langid, text) VALUES (70, 4, 36, 'กรุณาตรวจสอบการเชื่อมต่ออินเทอร์เน็ต');
INSERT INTO matchVocab (id, vid, langid, text) VALUES (71, 5, 36, 'เลือก');
INSERT INTO matchVocab (id, vid, langid, text) VALUES (72, 6, 36, 'เลือกไฟล์เสียง');
INSERT INTO matchVocab (id, vid, langid, text) VALUES (73, 7, 36, 'เลือกไฟล์รูปภาพ');
INSERT INTO matchVocab (id, vid, langid, text) VALUES (74, 8, 36, 'ใบอนุญาตหมดอายุแล้ว');
INSERT INTO matchVocab (id, vid, langid, text) VALUES (75, 9, 36, 'เลือกทั้งหมด');
INSERT INTO matchVocab (id, vid, langid, text) VALUES (76, 10, 36, 'ยกเลิกการเลือกทั้งหมด');
INSERT INTO matchVocab (id, vid, langid, text) VALUES (77, 11, 36, 'กรุณากรอกชื่อผู้ใช้และรหัสผ่าน');
INSERT INTO matchVocab (id, vid, langid, text) VALUES (78, 12, 36, 'กรุณาเลือก');
INSERT INTO matchVocab (id, vid, langid, text) VALUES (79, 13, 36, 'ผู้ใช้นี้เข้าสู่ระบบบนเครื่องอื่นอยู่แล้ว');
INSERT INTO matchVocab (id, vid, langid, text) VALUES (80, 14, 36, 'ชื่อผู้ใช้หรือรหัสผ่านไม่ถูกต้อง');
INSERT INTO matchVocab (id, vid, langid, text) VALUES (81, 15, 36, 'เข้าสู่ระบบ');
INSERT INTO matchVocab (id, vid, langid, text) VALUES (82, 16, 36, 'ออกจากระบบ');
INSERT INTO matchVocab (id, vid, langid, text) VALUES (83, 17, 36, 'เข้าสู่ระบบสำเร็จ');
INSERT INTO matchVocab (id, vid, langid, text) VALUES (84, 18, 36, 'เข้าสู่ระบบไม่สำเร็จ');
INSERT INTO matchVocab (id, vid, langid, text) VALUES (85, 19, 36, 'ออกจากระบบแล้ว');
INSERT INTO matchVocab (id, vid, langid, text) VALUES (86, 20, 36, 'ระดับชั้น');
INSERT INTO matchVocab (id, vid, langid, text) VALUES (87, 21, 36, 'วิชา');
INSERT INTO matchVocab (id, vid, langid, text) VALUES (88, 22, 36, 'หน่วยการเรียนรู้');
INSERT INTO matchVocab (id, vid, langid, text) VALUES (89, 23, 36, 'จุดประสงค์');
INSERT INTO matchVocab (id, vid, langid, text) VALUES (90, 24, 36, 'ไฟล์');
INSERT INTO matchVocab (id, vid, langid, text) VALUES (91, 25, 36, 'เพิ่ม');
INSERT INTO matchVocab (id, vid, langid, text) VALUES (92, 26, 36, 'แก้ไข');
INSERT INTO matchVocab (id, vid, langid, text) VALUES (93, 27, 36, 'บันทึก');
INSERT INTO matchVocab (id, vid, langid, text) VALUES (94, 28, 36, 'ลบ');
INSERT INTO matchVocab (id, vid, langid, text) VALUES (95, 29, 36, 'สร้าง');
INSERT INTO matchVocab (id, vid, langid, text) VALUES (96, 30, 36, 'ยกเลิก');
INSERT INTO matchVocab (id, vid, langid, text) VALUES (97, 31, 36, 'ย้อนกลับ');
INSERT INTO matchVocab (id, vid, langid, text) VALUES (98, 32, 36, 'ส่งออก');
INSERT INTO matchVocab (id, vid, langid, text) VALUES (99, 33, 36, 'นำเข้า');
INSERT INTO matchVocab (id, vid, langid, text) VALUES (100, 34, 36, 'ดาวน์โหลด');
INSERT INTO matchVocab (id, vid, langid, text) VALUES (101, 35, 36, 'อัปโหลด');
INSERT INTO matchVocab (id, vid, langid, text) VALUES (102, 36, 36, 'ปิด');
INSERT INTO matchVocab (id, vid, langid, text) VALUES (103, 37, 36, 'ตกลง');
INSERT INTO matchVocab (id, vid, langid, text) VALUES (104, 38, 36, 'ค่าเริ่มต้น');
INSERT INTO matchVocab (id, vid, langid, text) VALUES (105, 39, 36, 'เลือกโฟลเดอร์');
INSERT INTO matchVocab (id, vid, langid, text) VALUES (106, 40, 36, 'เข้าสู่ระบบ');
INSERT INTO matchVocab (id, vid, langid, text) VALUES (107, 41, 36, 'ออฟไลน์');
INSERT INTO matchVocab (id, vid, langid, text) VALUES (108, 42, 36, 'โหมดออฟไลน์');
INSERT INTO matchVocab (id, vid, langid, text) VALUES (109, 43, 36, 'ชื่อผู้ใช้');
INSERT INTO matchVocab (id, vid, langid, text) VALUES (110, 44, 36, 'รหัสผ่าน');
INSERT INTO matchVocab (id, vid, langid, text) VALUES (111, 45, 36, 'จดจำการเข้าสู่ระบบ');
INSERT INTO matchVocab (id, vid, langid, text) VALUES (112, 46, 36, 'ภาษา');
INSERT INTO matchVocab (id, vid, langid, text) VALUES (113, 47, 36, 'โฟลเดอร์รูปภาพ');
INSERT INTO matchVocab (id, vid, langid, text) VALUES (114, 48, 36, 'โฟลเดอร์เสียง');
INSERT INTO matchVocab (id, vid, langid, text) VALUES (115, 49, 36, 'โฟลเดอร์นำเข้า');
INSERT INTO matchVocab (id, vid, langid, text) VALUES (116, 50, 36, 'โฟลเดอร์ส่งออก');
INSERT INTO matchVocab (id, vid, langid, text) VALUES (117, 51, 36, 'บัญชีเว็บไซต์');
INSERT INTO matchVocab (id, vid, langid, text) VALUES (118, 52, 36, 'ชุดบทเรียน');
INSERT INTO matchVocab (id, vid, langid, text) VALUES (119, 53, 36, 'โมดูล');
INSERT INTO matchVocab (id, vid, langid, text) VALUES (120, 54, 36, 'กรุณาเข้าสู่ระบบที่หน้าตั้งค่าก่อน');
INSERT INTO matchVocab (id, vid, langid, text) VALUES (121, 55, 36, 'บันทึกเรียบร้อยแล้ว');
INSERT INTO matchVocab (id, vid, langid, text) VALUES (122, 56, 36, 'ส่งออกเรียบร้อยแล้ว');
INSERT INTO matchVocab (id, vid, langid, text) VALUES (123, 57, 36, 'อัปโหลดเรียบร้อยแล้ว');
INSERT INTO matchVocab (id, vid, langid, text) VALUES (124, 58, 36, 'ดาวน์โหลดเรียบร้อยแล้ว');
INSERT INTO matchVocab (id, vid, langid, text) VALUES (125, 59, 36, 'คำถาม');
INSERT INTO matchVocab (id, vid, langid, text) VALUES (126, 60, 36, 'คำตอบ');
INSERT INTO matchVocab (id, vid, langid, text) VALUES (127, 61, 36, 'คำอธิบาย');
INSERT INTO matchVocab (id, vid, langid, text) VALUES (128, 62, 36, 'คะแนน');
INSERT INTO matchVocab (id, vid, langid, text) VALUES (129, 63, 36, 'สถานะ');
INSERT INTO matchVocab (id, vid, langid, text) VALUES (130, 64, 36, 'ถูก');
INSERT INTO matchVocab (id, vid, langid, text) VALUES (131, 65, 36, 'ผิด');
INSERT INTO matchVocab (id, vid, langid, text) VALUES (132, 66, 36, 'ถ่ายภาพ');
INSERT INTO vocab (id, param) VALUES (67, 'CCC_EXCHANGE');
INSERT INTO matchVocab (id, vid, langid, text) VALUES (133, 67, 1, 'Content exchange');
INSERT INTO matchVocab (id, vid, langid, text) VALUES (134, 67, 36, 'แลกเปลี่ยนเนื้อหา');

COMMIT;
